using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomViewCell
{
    /// <summary>
    /// A row of the country list popup: the country's name on a white card.
    /// </summary>
    public class CustomShadowViewCell : ViewCell
    {
        public CustomShadowViewCell()
        {
            var name = new Label { TextColor = Color.Black, FontSize = 14, VerticalTextAlignment = TextAlignment.Center };
            name.SetBinding(Label.TextProperty, "CountryName");

            View = new Frame
            {
                HasShadow = true,
                BackgroundColor = Color.White,
                Padding = new Thickness(15, 10),
                Margin = new Thickness(5, 2),
                Content = name
            };
        }
    }
}
