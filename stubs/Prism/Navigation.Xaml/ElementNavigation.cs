// Stand-in for Prism.Navigation.Xaml's link from an element in a page to that page.
using Xamarin.Forms;

namespace Prism.Navigation.Xaml
{
    internal static class ElementNavigation
    {
        /// <summary>The page the element is, or is placed in; null while it is in none.</summary>
        public static Page GetPage(Element element)
        {
            while (element != null && !(element is Page))
                element = element.Parent;
            return (Page)element;
        }
    }
}
