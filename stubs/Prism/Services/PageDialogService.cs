// Stand-in for Prism.Services.IPageDialogService and PageDialogService: alerts and action sheets shown through the current page.
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.AppModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlertAsync(string title, string message, string cancelButton);

        /// <summary>True when the accept button was chosen.</summary>
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);

        /// <summary>The text of the chosen button.</summary>
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    /// <summary>
    /// Shows each dialog with Xamarin.Forms' own page alert (answered by the platform). With no page
    /// shown yet, the dialog goes to the console and is answered with its cancel button.
    /// </summary>
    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return DisplayAlertAsync(title, message, null, cancelButton);
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            var page = DialogPage;
            if (page == null)
            {
                Console.WriteLine($"[Alert] {title}: {message} [{acceptButton}] [{cancelButton}] -> {cancelButton}");
                return Task.FromResult(false);
            }
            return page.DisplayAlert(title, message, acceptButton, cancelButton);
        }

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
        {
            var page = DialogPage;
            if (page == null)
            {
                Console.WriteLine($"[ActionSheet] {title}: {string.Join(" | ", otherButtons ?? new string[0])} [{destroyButton}] [{cancelButton}] -> {cancelButton}");
                return Task.FromResult(cancelButton);
            }
            return page.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
        }

        // The top popup when one is open, else the page the user sees.
        private static Page DialogPage => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? ApplicationProvider.CurrentPage;
    }
}
