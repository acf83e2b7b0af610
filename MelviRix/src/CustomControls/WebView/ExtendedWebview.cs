using System;
using Xamarin.Forms;

namespace MelviRix.CustomControls.WebView
{
    /// <summary>
    /// A web view whose Refresh action reloads the page. The platform renderer adds the reload to
    /// Refresh, and a OneWayToSource binding hands the action to the view model.
    /// </summary>
    public class ExtendedWebview : Xamarin.Forms.WebView
    {
        public static readonly BindableProperty RefreshProperty = BindableProperty.Create(
            nameof(Refresh), typeof(Action), typeof(ExtendedWebview), null, BindingMode.OneWayToSource);

        public Action Refresh
        {
            get { return (Action)GetValue(RefreshProperty); }
            set { SetValue(RefreshProperty, value); }
        }
    }
}
