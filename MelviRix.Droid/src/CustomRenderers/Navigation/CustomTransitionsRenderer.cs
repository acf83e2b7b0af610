/*
 * Navigation page renderer that records whether the latest push was animated and replaces page
 * transition setup with an empty method that does not call the base setup.
 */
using Android.Content;
using Android.Views;
using MelviRix.CustomControls.CustomNavigation;
using MelviRix.Droid.CustomRenderers.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(CustomTransitionsNavigationPage), typeof(CustomTransitionsRenderer))]
namespace MelviRix.Droid.CustomRenderers.Navigation
{
    public class CustomTransitionsRenderer : NavigationPageRenderer
    {
        public bool IsAnimated;

        public CustomTransitionsRenderer(Context context) : base(context)
        {
        }

        protected override System.Threading.Tasks.Task<bool> OnPushAsync(Page view, bool animated)
        {
            // Stored before delegating, so the field reflects the most recent push.
            IsAnimated = animated;
            return base.OnPushAsync(view, animated);
        }

        protected override void SetupPageTransition(Android.Support.V4.App.FragmentTransaction transaction, bool isPush)
        {

        }
    }
}
