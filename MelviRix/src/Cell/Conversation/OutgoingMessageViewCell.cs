/*
 * Builds in code the cell for a message the user sent. The HTML-capable Body label sits in a
 * grey-blue padded grid pushed to the right, with a small grey sent-time label below it. Both
 * labels take the InboxSubTextLabel style resource.
 */
using MelviRix.Converters;
using MelviRix.CustomControls.CustomLabel;
using Xamarin.Forms;

namespace MelviRix.Cell.Conversation
{
    /// <summary>
    /// A message the user sent: the body in a bubble on the right, the time it was sent below it.
    /// </summary>
    public class OutgoingMessageViewCell : ViewCell
    {
        public OutgoingMessageViewCell()
        {
            var body = new HtmlFormattedLabel { TextColor = Color.Black };
            body.SetDynamicResource(VisualElement.StyleProperty, "InboxSubTextLabel");
            body.SetBinding(Label.TextProperty, "Body");

            // The 60-unit left margin keeps long messages from reaching the left edge, so the
            // user's own messages stay offset to the right.
            var bubble = new Grid
            {
                BackgroundColor = Color.FromHex("#E4E9F0"),
                Padding = 15,
                Margin = new Thickness(60, 5, 0, 0),
                HorizontalOptions = LayoutOptions.End,
                Children = { body }
            };

            var sent = new Label { TextColor = Color.Gray, FontSize = 12, HorizontalOptions = LayoutOptions.End };
            sent.SetDynamicResource(VisualElement.StyleProperty, "InboxSubTextLabel");
            // "Full1" makes DateTimeToDateConverter give the day and time, e.g. 31.12.2019 09:30
            // AM.
            sent.SetBinding(Label.TextProperty, new Binding("DateSent", converter: new DateTimeToDateConverter(), converterParameter: "Full1"));

            View = new StackLayout
            {
                Padding = new Thickness(10, 5, 10, 0),
                Spacing = 0,
                Children = { bubble, sent }
            };
        }
    }
}
