// Stand-in for Rg.Plugins.Popup.Extensions.NavigationExtension. The shared code imports the namespace and calls none of its members.
namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
    }
}
