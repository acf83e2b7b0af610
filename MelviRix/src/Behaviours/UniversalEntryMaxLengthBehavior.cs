/*
 * Cuts an Entry's text back to MaxLength whenever it changes, through the shared
 * MaxLengthText.Truncate. The limit is a bindable property defaulting to int.MaxValue, so nothing
 * is cut until it is set.
 */
using Xamarin.Forms;

namespace MelviRix.Behaviours
{
    /// <summary>
    /// Keeps an entry's text to at most MaxLength characters.
    /// </summary>
    public class UniversalEntryMaxLengthBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(
            nameof(MaxLength), typeof(int), typeof(UniversalEntryMaxLengthBehavior), int.MaxValue);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            // Unhooked so the entry stops calling into a detached behaviour.
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // With MaxLength 4, typing a fifth digit into "1234" sets Text back to "1234". That
            // raises TextChanged again, which finds 4 characters and stops; a negative limit cuts
            // nothing.
            MaxLengthText.Truncate((InputView)sender, e.NewTextValue, MaxLength);
        }
    }
}
