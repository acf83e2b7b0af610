/*
 * A composite entry built from a title label, an Entry and an indicator label in a StackLayout,
 * with every visual setting exposed as a bindable property. Each property's change callback pushes
 * the new value into the matching child. The title properties all rebuild the title text through
 * UpdateTitle. Text flows both ways between the Entry and EntryText. Typing text that is not blank
 * clears IsError, which hides the indicator. EntryText and IsError are two-way, so the bound view
 * model sees both the typed text and the cleared error.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.EntryControl
{
    /// <summary>
    /// A titled entry field: the title (with a red asterisk when IsRequired), the entry bound
    /// through EntryText, and below it IndicatorText, shown while IsError is set. Typing into a
    /// field in error clears IsError.
    /// </summary>
    public class CustomEntryView : ContentView
    {
        /// <summary>
        /// TitleText, TitleTextColor and IsRequired all rebuild the whole title, because the
        /// asterisk span must follow the title span.
        /// </summary>
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(
            nameof(TitleText), typeof(string), typeof(CustomEntryView), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable).UpdateTitle());

        public static readonly BindableProperty TitleTextColorProperty = BindableProperty.Create(
            nameof(TitleTextColor), typeof(Color), typeof(CustomEntryView), Color.Black,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable).UpdateTitle());

        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(
            nameof(IsRequired), typeof(bool), typeof(CustomEntryView), false,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable).UpdateTitle());

        /// <summary>
        /// Two-way by default, so text typed into the inner Entry reaches the bound source without
        /// a mode on the binding.
        /// </summary>
        public static readonly BindableProperty EntryTextProperty = BindableProperty.Create(
            nameof(EntryText), typeof(string), typeof(CustomEntryView), default(string), BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable).OnEntryTextChanged((string)newValue));

        public static readonly BindableProperty EntryTextColorProperty = BindableProperty.Create(
            nameof(EntryTextColor), typeof(Color), typeof(CustomEntryView), Color.Black,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable)._entry.TextColor = (Color)newValue);

        public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(
            nameof(PlaceholderText), typeof(string), typeof(CustomEntryView), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable)._entry.Placeholder = (string)newValue);

        public static readonly BindableProperty PlaceholderTextColorProperty = BindableProperty.Create(
            nameof(PlaceholderTextColor), typeof(Color), typeof(CustomEntryView), Color.Gray,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable)._entry.PlaceholderColor = (Color)newValue);

        public static readonly BindableProperty IndicatorTextProperty = BindableProperty.Create(
            nameof(IndicatorText), typeof(string), typeof(CustomEntryView), default(string),
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable)._indicator.Text = (string)newValue);

        public static readonly BindableProperty IndicatorTextColorProperty = BindableProperty.Create(
            nameof(IndicatorTextColor), typeof(Color), typeof(CustomEntryView), Color.Red,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable)._indicator.TextColor = (Color)newValue);

        public static readonly BindableProperty IndicatorBackgroundColorProperty = BindableProperty.Create(
            nameof(IndicatorBackgroundColor), typeof(Color), typeof(CustomEntryView), Color.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable)._indicator.BackgroundColor = (Color)newValue);

        /// <summary>
        /// Two-way so that the automatic clearing in OnEntryTextChanged is written back to the
        /// bound source, not only to the indicator's visibility.
        /// </summary>
        public static readonly BindableProperty IsErrorProperty = BindableProperty.Create(
            nameof(IsError), typeof(bool), typeof(CustomEntryView), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((CustomEntryView)bindable)._indicator.IsVisible = (bool)newValue);

        private readonly Label _title;
        private readonly Entry _entry;
        private readonly Label _indicator;

        public CustomEntryView()
        {
            _title = new Label { FontSize = 13 };
            // Change callbacks do not fire for default values, so the initial colours are copied
            // from the property defaults here.
            _entry = new Entry { TextColor = EntryTextColor, PlaceholderColor = PlaceholderTextColor };
            // User typing sets EntryText, whose callback runs OnEntryTextChanged. There the
            // equality check stops the text from being written back into the Entry.
            _entry.TextChanged += (sender, e) => EntryText = e.NewTextValue;
            // Starts hidden to match IsError's default of false.
            _indicator = new Label { FontSize = 11, TextColor = IndicatorTextColor, IsVisible = false };

            Content = new StackLayout { Spacing = 2, Children = { _title, _entry, _indicator } };
            // Draws the title once from the defaults, since no title property has changed yet.
            UpdateTitle();
        }

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public Color TitleTextColor
        {
            get { return (Color)GetValue(TitleTextColorProperty); }
            set { SetValue(TitleTextColorProperty, value); }
        }

        public bool IsRequired
        {
            get { return (bool)GetValue(IsRequiredProperty); }
            set { SetValue(IsRequiredProperty, value); }
        }

        public string EntryText
        {
            get { return (string)GetValue(EntryTextProperty); }
            set { SetValue(EntryTextProperty, value); }
        }

        public Color EntryTextColor
        {
            get { return (Color)GetValue(EntryTextColorProperty); }
            set { SetValue(EntryTextColorProperty, value); }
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

        public string IndicatorText
        {
            get { return (string)GetValue(IndicatorTextProperty); }
            set { SetValue(IndicatorTextProperty, value); }
        }

        public Color IndicatorTextColor
        {
            get { return (Color)GetValue(IndicatorTextColorProperty); }
            set { SetValue(IndicatorTextColorProperty, value); }
        }

        public Color IndicatorBackgroundColor
        {
            get { return (Color)GetValue(IndicatorBackgroundColorProperty); }
            set { SetValue(IndicatorBackgroundColorProperty, value); }
        }

        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }

        /// <summary>
        /// Handles both directions. When the change came from the Entry, the texts already match
        /// and nothing is written. When it came from the binding, the Entry is updated.
        /// </summary>
        private void OnEntryTextChanged(string text)
        {
            if (_entry.Text != text)
                _entry.Text = text;

            // Only non-blank text clears the error. Typing spaces into a field marked in error
            // leaves the indicator shown.
            if (IsError && !string.IsNullOrWhiteSpace(text))
                IsError = false;
        }

        private void UpdateTitle()
        {
            // A new FormattedString is built each time. A null title becomes an empty span, so a
            // required field with no title still shows " *".
            var title = new FormattedString();
            title.Spans.Add(new Span { Text = TitleText ?? string.Empty, TextColor = TitleTextColor });
            if (IsRequired)
                title.Spans.Add(new Span { Text = " *", TextColor = Color.Red });
            _title.FormattedText = title;
        }
    }
}
