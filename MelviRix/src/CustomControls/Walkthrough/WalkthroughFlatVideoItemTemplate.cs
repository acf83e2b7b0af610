using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelviRix.CustomControls.Walkthrough
{
    /// <summary>
    /// A walkthrough page for a video: VideoUri is the video the walkthrough plays for it, and its
    /// play button runs the view model's PlayVideoCommand.
    /// </summary>
    public class WalkthroughFlatVideoItemTemplate : ContentPage
    {
        public static readonly BindableProperty VideoUriProperty = BindableProperty.Create(
            nameof(VideoUri), typeof(string), typeof(WalkthroughFlatVideoItemTemplate), default(string));

        private readonly StackLayout _body;

        public WalkthroughFlatVideoItemTemplate()
        {
            var play = new Button { Text = "\u25B6", FontSize = 40, TextColor = Color.White, BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.Center };
            play.SetBinding(Button.CommandProperty, "PlayVideoCommand");

            _body = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { play } };
            Content = _body;
        }

        public string VideoUri
        {
            get { return (string)GetValue(VideoUriProperty); }
            set { SetValue(VideoUriProperty, value); }
        }

        public Task AnimateIn()
        {
            return WalkthroughAnimation.AnimateIn(_body);
        }
    }
}
