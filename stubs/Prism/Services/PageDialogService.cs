// Stand-in for Prism.Services.IPageDialogService and PageDialogService: alerts and action sheets shown through the main page.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Prism.AppModel;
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
    /// Shows each dialog with Xamarin.Forms' own page alert on the main page, which the platform
    /// shows and answers. While no platform shows the main page, the dialog goes to the console
    /// and is answered with the next of QueuedAnswers (a button's text), else with its cancel button.
    /// </summary>
    public class PageDialogService : IPageDialogService
    {
        public static readonly ConcurrentQueue<string> QueuedAnswers = new ConcurrentQueue<string>();

        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return DisplayAlertAsync(title, message, null, cancelButton);
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            var page = DialogPage;
            if (page != null)
                return page.DisplayAlert(title, message, acceptButton, cancelButton);
            var answer = Answer(cancelButton);
            Console.WriteLine($"[Alert] {title}: {message} [{acceptButton}] [{cancelButton}] -> {answer}");
            return Task.FromResult(acceptButton != null && answer == acceptButton);
        }

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
        {
            var page = DialogPage;
            if (page != null)
                return page.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);
            var answer = Answer(cancelButton);
            Console.WriteLine($"[ActionSheet] {title}: {string.Join(" | ", otherButtons ?? new string[0])} [{destroyButton}] [{cancelButton}] -> {answer}");
            return Task.FromResult(answer);
        }

        private static string Answer(string cancelButton) => QueuedAnswers.TryDequeue(out var answer) ? answer : cancelButton;

        // Alerts belong to the application's window, so they go through its main page once a
        // platform shows it.
        private static Page DialogPage
        {
            get
            {
                var page = ApplicationProvider.MainPage;
                return page != null && page.IsPlatformEnabled ? page : null;
            }
        }
    }
}
