// Stand-in for Prism.AppModel's access to the running application: its main page and the pages shown modally above it.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Xamarin.Forms;

namespace Prism.AppModel
{
    internal static class ApplicationProvider
    {
        public static Page MainPage
        {
            get => Application.Current?.MainPage;
            set => Application.Current.MainPage = value;
        }

        /// <summary>The pages shown modally above the main page, the lowest first.</summary>
        public static IReadOnlyList<Page> ModalStack => MainPage?.Navigation.ModalStack.ToList() ?? new List<Page>();

        /// <summary>The topmost page: the last modal page, else the main page.</summary>
        public static Page TopPage => ModalStack.LastOrDefault() ?? MainPage;

        /// <summary>The page the user sees (inside the topmost page's navigation, tabs or detail).</summary>
        public static Page CurrentPage => TopPage == null ? null : PageUtilities.GetCurrentPage(TopPage);

        public static Task PushModalAsync(Page page, bool animated) => MainPage.Navigation.PushModalAsync(page, animated);

        public static Task<Page> PopModalAsync(bool animated) => MainPage.Navigation.PopModalAsync(animated);
    }
}
