/*
 * A Label carrying one extra bindable flag, IsVisibleItem, which defaults to false.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomLabel
{
    public class InvisibleLabel : Label
    {
        /// <summary>
        /// Nothing in this class reads the flag, so setting it does not change Label.IsVisible.
        /// </summary>
        public static readonly BindableProperty IsVisibleItemProperty = BindableProperty.Create(nameof(IsVisibleItem), typeof(bool), typeof(InvisibleLabel), default(bool));
        /// <summary>
        /// Gets or sets the is Visible Property.
        /// </summary>
        public bool IsVisibleItem
        {
            get { return (bool)GetValue(IsVisibleItemProperty); }
            set { SetValue(IsVisibleItemProperty, value); }
        }
    }
}
