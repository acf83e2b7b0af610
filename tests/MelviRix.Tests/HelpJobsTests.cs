/*
 * Checks a page's context help popup and the side bar's chat with the support bot. ReadContextHelp
 * goes from the main menu tile through personal details to basic information, opens its help, and
 * compares the popup's entries with those the resolved IHelpInformation service gives for personal
 * details. The chat tests open the side bar entry through OpenChat, and BotPage reads the HTML the
 * bot page shows from the Android renderer of its BotWebView. Every test signs in with
 * waitForAlerts, so the menu's alert calls have finished before the tests tap anything. The
 * offline test turns connectivity off inside try/finally so that it is always turned back on for
 * later tests.
 */
using System.Linq;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.CustomControls.WebView;
using MelviRix.Droid.CustomRenderers.Webview;
using MelviRix.Helpers.HelpInfoHelper;
using MelviRix.Models;
using MelviRix.ViewModels;
using MelviRix.ViewModels.BotViewModels;
using MelviRix.ViewModels.ProfileViewModels;
using MelviRix.Views;
using MelviRix.Views.Bot;
using MelviRix.Views.Help;
using MelviRix.Views.PersonalDetails;
using MelviRix.Views.Profile.BasicInformationView;
using Plugin.Connectivity;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static MelviRix.Tests.ConversationJobsTests;

namespace MelviRix.Tests
{
    /// <summary>
    /// A page's context help, and the side bar's chat with the support bot.
    /// </summary>
    public class HelpJobsTests
    {
        [Fact]
        public void ReadContextHelp()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            // Single asserts that the main menu holds exactly one MenuGrid.
            var tiles = StartedApp.VisualElements(app.CurrentPage).OfType<MenuGrid>().Single();
            // The tile's command takes the target page name as its parameter.
            tiles.MenuList.Single(i => i.Page == "PersonalDetails").NavigateCommand.Execute("PersonalDetails");
            var details = (PersonalDetailsViewModel)app.WaitFor<PersonalDetails>().BindingContext;
            // The first personal-details entry is the one expected to open BasicInformation.
            details.NavigateToSpecificPageCommand.Execute(details.PDList.First());
            var basic = app.WaitFor<BasicInformation>();
            var basicVm = (BasicInformationViewModel)basic.BindingContext;
            // This Until is the one imported from ConversationJobsTests with using static; it
            // waits until the page shows its loaded content.
            Until(() => basicVm.StackIsVisible);

            basicVm.HelpCommand.Execute();

            var help = (HelpPopUpViewModel)app.WaitFor<HelpPopUp>().BindingContext;
            // The expected entries come from the same help service the app resolves, so the test
            // checks that the popup shows that list in order without depending on its wording.
            var expected = ((IHelpInformation)app.Container.Resolve(typeof(IHelpInformation))).GetPersonalDetailsHelp();
            Assert.NotEmpty(help.HelpList);
            Assert.Equal(expected.Select(h => h.Description), help.HelpList.Select(h => h.Description));
            help.CloseCommand.Execute();
            // Closing the help must return to the same BasicInformation instance, not a new one.
            Assert.Same(basic, app.WaitFor<BasicInformation>());
        }

        [Fact]
        public void ChatWithUs()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);

            OpenChat(app);

            var page = app.WaitFor<SidebarBotView>();
            Assert.Contains("<title>Chat with us</title>", BotPage(page));
            // Records how many alerts have been shown so far, so that only the alert the back
            // command raises is examined.
            var shown = Alerts.Shown.Count;
            // Leaving is asked first; CANCEL keeps the chat open.
            ((SidebarBotViewModel)page.BindingContext).BackCommand.Execute();
            // Waits until exactly one more alert has been shown.
            Alerts.WaitFor(shown + 1);
            Assert.Equal("Are you sure you want to leave this conversation?", Alerts.Shown.Skip(shown).Single());
            Assert.Same(page, app.CurrentPage);
        }

        [Fact]
        public void ChatWithUsOfflineShowsTheNoConnectionMessageAndGoesBack()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            CrossConnectivity.SetConnected(false);
            try
            {
                OpenChat(app);
                // Offline, the chat page is still shown first and the app then returns to the main
                // menu; the predicate requires both.
                app.WaitFor(p => p is MainMenu && app.ShownPages.Any(s => s is SidebarBotView), "The main menu again");
            }
            finally
            {
                CrossConnectivity.SetConnected(true);
            }
            Assert.Contains("Something went wrong. Please check your connection and try again.", Alerts.Shown);
        }

        /// <summary>The page the bot's web view shows, read from the app's packaged assets.</summary>
        internal static string BotPage(Xamarin.Forms.Page page) =>
            ((BotWebViewRenderer)Platform.GetRenderer(StartedApp.VisualElements(page).OfType<BotWebView>().Single())).Control.Data;

        static void OpenChat(StartedApp app)
        {
            // Side bar entries are found through their bound ItemList contexts, not by control
            // type, and First picks the chat entry by its title.
            StartedApp.VisualElements(app.CurrentPage).Select(e => e.BindingContext).OfType<ItemList>()
                .First(i => i.Title == "CHAT WITH US").ItemCommand.Execute();
        }
    }
}
