using Xamarin.Forms;

namespace MelviRix.CustomControls.CustomNavigation
{
    /// <summary>
    /// A navigation page whose page transitions the platform renderer animates.
    /// </summary>
    public class CustomTransitionsNavigationPage : NavigationPage
    {
    }
}
