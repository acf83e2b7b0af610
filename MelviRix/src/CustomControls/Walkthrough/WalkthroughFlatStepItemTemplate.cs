/*
 * A walkthrough page that layers a centred stack of icon, header, text and button over a full-page
 * background image. Each bindable property forwards its value straight to one child control in its
 * change callback. The button's command is bound by name to MoveNextCommand on the page's
 * BindingContext, so whatever view model is set as context decides what happens next. AnimateIn
 * runs the walkthrough's shared entry animation on the stack only, leaving the background still.
 */
using System.Threading.Tasks;
using MelviRix.CustomControls.IconRenderer;
using Xamarin.Forms;

namespace MelviRix.CustomControls.Walkthrough
{
    /// <summary>
    /// One step of the walkthrough: a background image, an icon (its glyph given by IconStyle), a header, a text and a button
    /// that moves on to the next step (the view model's MoveNextCommand).
    /// </summary>
    public class WalkthroughFlatStepItemTemplate : ContentPage
    {
        /// <summary>
        /// Each property here has no state of its own. Its callback copies the value to one child,
        /// so a child only changes when the property changes.
        /// </summary>
        public static readonly BindableProperty StepBackgroundImageProperty = BindableProperty.Create(
            nameof(StepBackgroundImage), typeof(ImageSource), typeof(WalkthroughFlatStepItemTemplate), null,
            propertyChanged: (bindable, oldValue, newValue) => ((WalkthroughFlatStepItemTemplate)bindable)._background.Source = (ImageSource)newValue);

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header), typeof(string), typeof(WalkthroughFlatStepItemTemplate), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((WalkthroughFlatStepItemTemplate)bindable)._header.Text = (string)newValue);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(WalkthroughFlatStepItemTemplate), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((WalkthroughFlatStepItemTemplate)bindable)._text.Text = (string)newValue);

        /// <summary>
        /// Defaults to white. The constructor copies this default onto the icon because no callback
        /// runs for a default value.
        /// </summary>
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(
            nameof(IconColor), typeof(Color), typeof(WalkthroughFlatStepItemTemplate), Color.White,
            propertyChanged: (bindable, oldValue, newValue) => ((WalkthroughFlatStepItemTemplate)bindable)._icon.TextColor = (Color)newValue);

        /// <summary>
        /// The style given here replaces the icon's whole Style, so it must set everything the icon
        /// needs beyond the FontSize, colour and alignment set in the constructor.
        /// </summary>
        public static readonly BindableProperty IconStyleProperty = BindableProperty.Create(
            nameof(IconStyle), typeof(Style), typeof(WalkthroughFlatStepItemTemplate), null,
            propertyChanged: (bindable, oldValue, newValue) => ((WalkthroughFlatStepItemTemplate)bindable)._icon.Style = (Style)newValue);

        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(
            nameof(ButtonText), typeof(string), typeof(WalkthroughFlatStepItemTemplate), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((WalkthroughFlatStepItemTemplate)bindable)._button.Text = (string)newValue);

        public static readonly BindableProperty ButtonBackgroundColorProperty = BindableProperty.Create(
            nameof(ButtonBackgroundColor), typeof(Color), typeof(WalkthroughFlatStepItemTemplate), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((WalkthroughFlatStepItemTemplate)bindable)._button.BackgroundColor = (Color)newValue);

        private readonly Image _background;
        private readonly Icon _icon;
        private readonly Label _header;
        private readonly Label _text;
        private readonly Button _button;
        private readonly StackLayout _body;

        public WalkthroughFlatStepItemTemplate()
        {
            // AspectFill fills the page and crops whatever overflows, rather than leaving bars.
            _background = new Image { Aspect = Aspect.AspectFill };
            _icon = new Icon { FontSize = 60, TextColor = IconColor, HorizontalOptions = LayoutOptions.Center };
            _header = new Label { FontSize = 24, FontAttributes = FontAttributes.Bold, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
            _text = new Label { FontSize = 16, TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center };
            // Only the text colour is fixed. The background stays at the platform default until
            // ButtonBackgroundColor is set, since that property's default is Color.Default.
            _button = new Button { TextColor = Color.White, HorizontalOptions = LayoutOptions.Fill };
            // Bound by path, so it resolves against the BindingContext the page passes down.
            // Without a context that has MoveNextCommand, the button does nothing.
            _button.SetBinding(Button.CommandProperty, "MoveNextCommand");

            _body = new StackLayout
            {
                Padding = new Thickness(30),
                Spacing = 20,
                VerticalOptions = LayoutOptions.Center,
                Children = { _icon, _header, _text, _button }
            };

            // Both children share the grid's single cell. The body is added last, so it draws over
            // the background.
            Content = new Grid { Children = { _background, _body } };
        }

        public ImageSource StepBackgroundImage
        {
            get { return (ImageSource)GetValue(StepBackgroundImageProperty); }
            set { SetValue(StepBackgroundImageProperty, value); }
        }

        public string Header
        {
            get { return (string)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color IconColor
        {
            get { return (Color)GetValue(IconColorProperty); }
            set { SetValue(IconColorProperty, value); }
        }

        public Style IconStyle
        {
            get { return (Style)GetValue(IconStyleProperty); }
            set { SetValue(IconStyleProperty, value); }
        }

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public Color ButtonBackgroundColor
        {
            get { return (Color)GetValue(ButtonBackgroundColorProperty); }
            set { SetValue(ButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Fades the step's content in from slightly below.
        /// </summary>
        public Task AnimateIn()
        {
            // Only the body is animated. The background image stays in place while the content
            // moves.
            return WalkthroughAnimation.AnimateIn(_body);
        }
    }
}
