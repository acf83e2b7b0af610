/*
 * Builds a dimmed overlay whose centred rounded frame stacks a white ActivityIndicator, an Image
 * loader and a caption label. The bindable properties keep their values on the control and push
 * each change into the inner views through propertyChanged callbacks. Uri also switches between
 * the indicator and the image through UpdateLoader. Showing or hiding the overlay, caught in
 * OnPropertyChanged, starts or stops whichever of the two is active, so nothing animates while the
 * overlay is hidden.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.ActivityIndicator
{
    /// <summary>
    /// Busy overlay: a centred box in IndicatorBackgroundColor holding a running indicator (or the
    /// loader image named by Uri) and the PlaceholderText below it. It covers the page while
    /// visible and runs only then.
    /// </summary>
    public class CustomActivityIndicator : ContentView
    {
        /// <summary>
        /// Callbacks fire only on a change, so until a colour is set the frame keeps its own
        /// default background.
        /// </summary>
        public static readonly BindableProperty IndicatorBackgroundColorProperty = BindableProperty.Create(
            nameof(IndicatorBackgroundColor), typeof(Color), typeof(CustomActivityIndicator), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomActivityIndicator)bindable)._box.BackgroundColor = (Color)newValue);

        public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(
            nameof(PlaceholderText), typeof(string), typeof(CustomActivityIndicator), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((CustomActivityIndicator)bindable)._label.Text = (string)newValue);

        public static readonly BindableProperty PlaceholderTextColorProperty = BindableProperty.Create(
            nameof(PlaceholderTextColor), typeof(Color), typeof(CustomActivityIndicator), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomActivityIndicator)bindable)._label.TextColor = (Color)newValue);

        /// <summary>
        /// A new Uri re-runs UpdateLoader to swap between the image and the indicator.
        /// </summary>
        public static readonly BindableProperty UriProperty = BindableProperty.Create(
            nameof(Uri), typeof(string), typeof(CustomActivityIndicator), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((CustomActivityIndicator)bindable).UpdateLoader());

        /// <summary>
        /// Inner views, built once in the constructor and updated only by the property callbacks
        /// and the visibility logic.
        /// </summary>
        private readonly Frame _box;
        private readonly Label _label;
        private readonly Xamarin.Forms.ActivityIndicator _indicator;
        private readonly Image _loader;

        public CustomActivityIndicator()
        {
            _indicator = new Xamarin.Forms.ActivityIndicator { Color = Color.White, HorizontalOptions = LayoutOptions.Center };
            // Hidden until UpdateLoader receives a non-empty Uri.
            _loader = new Image { WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.Center, IsVisible = false };
            _label = new Label { HorizontalTextAlignment = TextAlignment.Center, FontSize = 14 };
            _box = new Frame
            {
                HasShadow = false,
                CornerRadius = 8,
                Padding = new Thickness(20, 15),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout { Spacing = 10, Children = { _indicator, _loader, _label } }
            };

            // Semi-transparent black dims whatever lies behind the overlay, which fills its layout
            // slot.
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.3);
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Content = _box;
            // Starts the spinner at once if the overlay begins visible; later changes go through
            // OnPropertyChanged.
            _indicator.IsRunning = IsVisible;
        }

        public Color IndicatorBackgroundColor
        {
            get { return (Color)GetValue(IndicatorBackgroundColorProperty); }
            set { SetValue(IndicatorBackgroundColorProperty, value); }
        }

        public string PlaceholderText
        {
            get { return (string)GetValue(PlaceholderTextProperty); }
            set { SetValue(PlaceholderTextProperty, value); }
        }

        public Color PlaceholderTextColor
        {
            get { return (Color)GetValue(PlaceholderTextColorProperty); }
            set { SetValue(PlaceholderTextColorProperty, value); }
        }

        /// <summary>
        /// Name of an animated loader image shown in place of the plain indicator.
        /// </summary>
        public string Uri
        {
            get { return (string)GetValue(UriProperty); }
            set { SetValue(UriProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Compared by name because OnPropertyChanged is called for every property of the
            // control.
            if (propertyName == IsVisibleProperty.PropertyName)
            {
                // The plain indicator runs only when the overlay is visible and Uri is empty; with
                // a loader image set it stays stopped.
                _indicator.IsRunning = IsVisible && string.IsNullOrEmpty(Uri);
                _loader.IsAnimationPlaying = IsVisible;
            }
        }

        private void UpdateLoader()
        {
            var hasLoader = !string.IsNullOrEmpty(Uri);
            // FromFile reads Uri as a file name, not a web address; an empty Uri clears the image.
            _loader.Source = hasLoader ? ImageSource.FromFile(Uri) : null;
            _loader.IsVisible = hasLoader;
            _indicator.IsVisible = !hasLoader;
            // Recomputed here as well because Uri can change while the overlay is already showing,
            // when OnPropertyChanged sees no IsVisible change.
            _indicator.IsRunning = IsVisible && !hasLoader;
            _loader.IsAnimationPlaying = IsVisible && hasLoader;
        }
    }
}
