using Xamarin.Forms;

namespace MelviRix.Behaviours
{
    /// <summary>
    /// Keeps an entry's text to at most PinMaxLength characters: longer text is cut back to the
    /// limit as it is typed or set. The behaviour takes the entry's binding context, so the limit
    /// may be bound to the view model.
    /// </summary>
    public class EntryMaxLengthBehaviour : Behavior<Entry>
    {
        public static readonly BindableProperty PinMaxLengthProperty = BindableProperty.Create(
            nameof(PinMaxLength), typeof(int), typeof(EntryMaxLengthBehaviour), int.MaxValue);

        public int PinMaxLength
        {
            get { return (int)GetValue(PinMaxLengthProperty); }
            set { SetValue(PinMaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
            bindable.BindingContextChanged += OnEntryBindingContextChanged;
            BindingContext = bindable.BindingContext;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            bindable.BindingContextChanged -= OnEntryBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnEntryBindingContextChanged(object sender, System.EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            MaxLengthText.Truncate((InputView)sender, e.NewTextValue, PinMaxLength);
        }
    }
}
