namespace MelviRix.CustomControls.CustomViewCell
{
    /// <summary>
    /// This class only stores the two colours as bindable properties. It draws nothing itself, so
    /// they take effect only where other code reads them.
    /// </summary>
    public class ExtendedViewCell : Xamarin.Forms.ViewCell
    {
        /// <summary>
        /// The background color property.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty BackgroundColorProperty =
             Xamarin.Forms.BindableProperty.Create(
                 "BackgroundColor",
                 typeof(Xamarin.Forms.Color),
                 typeof(ExtendedViewCell),
                 Xamarin.Forms.Color.Default,
                 Xamarin.Forms.BindingMode.OneWay);

        /// <summary>
        /// The selected background color property.
        /// </summary>
        public static readonly Xamarin.Forms.BindableProperty SelectedBackgroundColorProperty =
             Xamarin.Forms.BindableProperty.Create(
                 "SelectedBackgroundColor",
                 typeof(Xamarin.Forms.Color),
                 typeof(ExtendedViewCell),
                 Xamarin.Forms.Color.Transparent,
                 Xamarin.Forms.BindingMode.OneWay);

        /// <summary>
        /// Gets or sets the color of the background.
        /// </summary>
		/// <value>The color of the background.</value>
        public Xamarin.Forms.Color BackgroundColor
        {
            get { return (Xamarin.Forms.Color)this.GetValue(BackgroundColorProperty); }
            set { this.SetValue(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the color of the selected background.
        /// </summary> 
		/// <value>The color of the selected background.</value>
        public Xamarin.Forms.Color SelectedBackgroundColor
        {
            // Defaults to Transparent, while BackgroundColor defaults to Color.Default. Both bind
            // OneWay, so changes on the cell never flow back to the source.
            get { return (Xamarin.Forms.Color)this.GetValue(SelectedBackgroundColorProperty); }
            set { this.SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}
