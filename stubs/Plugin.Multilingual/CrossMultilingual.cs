// Stand-in for Plugin.Multilingual (CrossMultilingual, IMultilingual): the app's current culture and the cultures it can choose from.
namespace Plugin.Multilingual
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;

    public interface IMultilingual
    {
        /// <summary>
        /// The culture the app shows (at first the device's); setting it makes it the current culture.
        /// </summary>
        CultureInfo CurrentCultureInfo { get; set; }

        /// <summary>
        /// Every neutral culture (a language without a region).
        /// </summary>
        IEnumerable<CultureInfo> NeutralCultureInfoList { get; }
    }

    public static class CrossMultilingual
    {
        private static readonly Lazy<IMultilingual> Implementation =
            new Lazy<IMultilingual>(() => new MultilingualImplementation(), LazyThreadSafetyMode.PublicationOnly);

        public static IMultilingual Current
        {
            get { return Implementation.Value; }
        }
    }

    internal class MultilingualImplementation : IMultilingual
    {
        private readonly CultureInfo _deviceCulture = CultureInfo.CurrentUICulture;
        private CultureInfo _currentCulture;

        public CultureInfo CurrentCultureInfo
        {
            get { return _currentCulture ?? _deviceCulture; }
            set
            {
                _currentCulture = value;
                CultureInfo.DefaultThreadCurrentCulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                Thread.CurrentThread.CurrentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
            }
        }

        public IEnumerable<CultureInfo> NeutralCultureInfoList
        {
            get { return CultureInfo.GetCultures(CultureTypes.NeutralCultures); }
        }
    }
}
