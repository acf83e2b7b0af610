using Xamarin.Forms;

namespace MelviRix.Behaviours
{
    /// <summary>
    /// Caps the reason typed for an appointment action at 250 characters, the count the popup
    /// shows as remaining.
    /// </summary>
    public class AppointmentReasonBehavior : Behavior<Editor>
    {
        public const int ReasonMaxLength = 250;

        protected override void OnAttachedTo(Editor bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            MaxLengthText.Truncate((InputView)sender, e.NewTextValue, ReasonMaxLength);
        }
    }
}
