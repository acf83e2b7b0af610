// Stand-in for UXDivers.Artina.Shared.OnOrientationInt/Bool/Double: markup extensions that give the value set for the device's idiom and orientation.
namespace UXDivers.Artina.Shared
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Gives the value set for the current idiom (phone or tablet) and orientation: the most
    /// specific one set among e.g. LandscapeTablet, Landscape and Default.
    /// </summary>
    public abstract class OnOrientation<T> : IMarkupExtension
    {
        private T _default, _landscape, _portraitPhone, _landscapePhone, _portraitTablet, _landscapeTablet;
        private bool _hasLandscape, _hasPortraitPhone, _hasLandscapePhone, _hasPortraitTablet, _hasLandscapeTablet;

        public T Default
        {
            get { return _default; }
            set { _default = value; }
        }

        public T Landscape
        {
            get { return _landscape; }
            set { _landscape = value; _hasLandscape = true; }
        }

        public T PortraitPhone
        {
            get { return _portraitPhone; }
            set { _portraitPhone = value; _hasPortraitPhone = true; }
        }

        public T LandscapePhone
        {
            get { return _landscapePhone; }
            set { _landscapePhone = value; _hasLandscapePhone = true; }
        }

        public T PortraitTablet
        {
            get { return _portraitTablet; }
            set { _portraitTablet = value; _hasPortraitTablet = true; }
        }

        public T LandscapeTablet
        {
            get { return _landscapeTablet; }
            set { _landscapeTablet = value; _hasLandscapeTablet = true; }
        }

        /// <summary>
        /// Gives the chosen value, converted to the type of the property it is set on.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            object value = Choose();
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            var type = (target?.TargetProperty as BindableProperty)?.ReturnType
                ?? (target?.TargetProperty as PropertyInfo)?.PropertyType;
            if (type != null && type != typeof(T) && typeof(IConvertible).IsAssignableFrom(type))
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }

            return value;
        }

        private T Choose()
        {
            var page = Application.Current?.MainPage;
            bool landscape = page != null && page.Width > 0 && page.Height > 0 && page.Width > page.Height;
            bool tablet = Device.Idiom == TargetIdiom.Tablet;

            if (landscape)
            {
                if (tablet && _hasLandscapeTablet)
                {
                    return _landscapeTablet;
                }

                if (!tablet && _hasLandscapePhone)
                {
                    return _landscapePhone;
                }

                return _hasLandscape ? _landscape : _default;
            }

            if (tablet && _hasPortraitTablet)
            {
                return _portraitTablet;
            }

            if (!tablet && _hasPortraitPhone)
            {
                return _portraitPhone;
            }

            return _default;
        }
    }

    public class OnOrientationInt : OnOrientation<int>
    {
    }

    public class OnOrientationBool : OnOrientation<bool>
    {
    }

    public class OnOrientationDouble : OnOrientation<double>
    {
    }
}
