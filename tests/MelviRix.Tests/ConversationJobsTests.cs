/*
 * Tests the seafarer's inbox and the applicant's conversations tab through their view models and
 * pages. The tests cover opening the list from the main menu's tile, searching, reading, replying,
 * writing a new message with recipients, and the paths for a lost connection and an ended session.
 * OpenConversationList and PickRecipient are the shared steps; PickRecipient drives the recipient
 * search popup and returns the user it selected. Subjects and reply texts get a random
 * six-character suffix from a GUID, so each run's new items can be told apart from earlier ones on
 * the same server. The offline test turns connectivity off only inside a try whose finally turns
 * it back on.
 */
using System;
using System.Linq;
using System.Threading;
using MelviRix.APIService.Base;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.Entities;
using MelviRix.Entities.User;
using MelviRix.Managers.Conversation;
using MelviRix.Views.Applicant.Menus.TabItems;
using MelviRix.ViewModels;
using MelviRix.Views;
using MelviRix.Views.Authorization;
using MelviRix.Views.Inbox;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The seafarer's inbox (list and search, read, reply, new message and its
    /// recipients) and the applicant's conversations tab, with the offline and ended-session
    /// paths. The legacy inbox has nothing that loads its list and no entry in the app.
    /// </summary>
    public class ConversationJobsTests
    {
        [Fact]
        public void ViewAndSearchMyConversations()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);

            var list = OpenConversationList(app);
            var vm = (ConversationListViewModel)list.BindingContext;
            Assert.Contains(vm.Conversations, c => c.Subject == "Joining instructions, MV Nordic Tern");
            Assert.Contains(vm.Conversations, c => c.Subject == "November payslip");

            // The search text is typed into the page's EntrySearch entry, so filtering is reached
            // through the page's own handling of text changes.
            list.FindByName<Entry>("EntrySearch").Text = "payslip";
            // Requiring a non-empty list keeps an empty result from passing the All check.
            Until(() => vm.Conversations.Count > 0 && vm.Conversations.All(c => c.Subject == "November payslip"));

            list.FindByName<Entry>("EntrySearch").Text = "no such words";
            // Text that matches nothing must show the no-record state with an empty list.
            Until(() => vm.IsNoRecordVisible && vm.Conversations.Count == 0);
            Assert.Equal("No Results.", vm.ResultRecord);
        }

        [Fact]
        public void ReadAConversation()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            var list = OpenConversationList(app);
            var listVm = (ConversationListViewModel)list.BindingContext;

            listVm.NavigateToConversionCommand.Execute(listVm.Conversations.First(c => c.Subject == "November payslip"));

            var page = app.WaitFor<Conversation>();
            var vm = (ConversationViewModel)page.BindingContext;
            Until(() => vm.IsContainerVisible);
            Assert.Equal("Liza Garcia", vm.Participants);
            Assert.Equal(new[] { "The overtime for 12 November is missing from my payslip.", "It will be paid with the December wages." },
                vm.Messages.Take(2).Select(m => m.Body));

            // Read again after the list has synced once more: still one participant and each message once.
            var count = vm.Messages.Count;
            vm.BackCommand.Execute();
            app.WaitFor<ConversationList>();
            Until(() => listVm.IsContainerVisible && !listVm.IsBusy);
            listVm.NavigateToConversionCommand.Execute(listVm.Conversations.First(c => c.Subject == "November payslip"));
            // The predicate rejects the conversation page already seen, so the wait ends only on
            // the page opened by the second tap.
            var again = (ConversationViewModel)app.WaitFor(p => p is Conversation && p.BindingContext != vm, "Conversation").BindingContext;
            Until(() => again.IsContainerVisible);
            Assert.Equal("Liza Garcia", again.Participants);
            // The message count must not grow on a second read, which would happen if messages
            // were added twice.
            Assert.Equal(count, again.Messages.Count);
        }

        [Fact]
        public void ReplyInAConversation()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            var list = OpenConversationList(app);
            var listVm = (ConversationListViewModel)list.BindingContext;
            listVm.NavigateToConversionCommand.Execute(listVm.Conversations.First(c => c.Subject == "November payslip"));
            var vm = (ConversationViewModel)app.WaitFor<Conversation>().BindingContext;
            Until(() => vm.IsContainerVisible);

            // A 1001-character body must leave the reply command disabled, and a short one must
            // enable it.
            vm.Body = new string('x', 1001);
            Assert.False(vm.SendReplyCommand.CanExecute());
            var text = "Thank you, noted " + Guid.NewGuid().ToString("N").Substring(0, 6);
            vm.Body = text;
            Assert.True(vm.SendReplyCommand.CanExecute());
            vm.SendReplyCommand.Execute();

            // CanTapped and the new message together mark the reply as sent and shown. Afterwards
            // the body is cleared, which disables the command again.
            Until(() => vm.CanTapped && vm.Messages.Any(m => m.Body == text));
            Assert.Equal(string.Empty, vm.Body);
            Assert.False(vm.SendReplyCommand.CanExecute());
        }

        [Fact]
        public void StartANewConversation()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            var listVm = (ConversationListViewModel)OpenConversationList(app).BindingContext;
            listVm.NavigateToAddCommand.Execute();
            var vm = (AddConversationViewModel)app.WaitFor<AddConversation>().BindingContext;

            PickRecipient(app, vm, "Liza");
            Until(() => vm.Recipients.Count == 1);
            var subject = "Leave dates " + Guid.NewGuid().ToString("N").Substring(0, 6);
            vm.Subject = subject;
            // With a recipient and a subject but no message, the send command stays disabled.
            Assert.False(vm.SendMessageCommand.CanExecute());
            vm.Message = "Can I start my leave on 20 January?";
            Assert.True(vm.SendMessageCommand.CanExecute());
            vm.SendMessageCommand.Execute();

            app.WaitFor<ConversationList>();
            Until(() => listVm.IsContainerVisible && listVm.Conversations.Any(c => c.Subject == subject));
            // The new conversation lists exactly one participant, the recipient picked.
            Assert.Equal("Liza Garcia", listVm.Conversations.First(c => c.Subject == subject).Participants.Single().DisplayName);
        }

        [Fact]
        public void FindAndPickMessageRecipients()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            ((ConversationListViewModel)OpenConversationList(app).BindingContext).NavigateToAddCommand.Execute();
            var vm = (AddConversationViewModel)app.WaitFor<AddConversation>().BindingContext;

            PickRecipient(app, vm, "gra");
            Until(() => vm.Recipients.Count == 1);
            // The partial search finds exactly one person, user 104.
            Assert.Equal(104, vm.Recipients.Single().UserId);

            // The same person again is not added twice.
            PickRecipient(app, vm, "Grace");
            app.WaitFor<AddConversation>();
            // No condition marks a duplicate being ignored, so the test idles for a fixed time to
            // let any late addition show before counting.
            StartedApp.Idle(TimeSpan.FromMilliseconds(1200));
            Assert.Single(vm.Recipients);

            // Removing the only recipient leaves the list empty at once, without a wait.
            vm.RemoveRecipientCommand.Execute(vm.Recipients.Single());
            Assert.Empty(vm.Recipients);
        }

        [Fact]
        public void OpenAConversationFromTheApplicantConversationsTab()
        {
            var signedIn = ApplicantJobsTests.SignInAsApplicant();
            var app = signedIn.App;
            var menu = signedIn.Menu;

            var subject = "Medical certificate " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var manager = (IConversationManager)app.Container.Resolve(typeof(IConversationManager));
            // The conversation is created through the app's own manager, not the UI, and a
            // StatusCode of 0 is what this test takes as created.
            Assert.Equal(0, StartedApp.Result(manager.CreateConversation(new AddConversationEntity { Subject = subject, UserIds = new[] { 101 }, Message = "Is my medical still valid?" })).StatusCode);

            menu.TabIndex = 4;
            Until(() => menu.IsContainerVisible && menu.Conversations.Any(c => c.Subject == subject));

            // The tab is built here and bound to the menu's Conversations and
            // NavigateToConversationCommand, so a row tap on its list view goes through the menu's
            // command.
            var tab = new ConversationTab { BindingContext = menu };
            tab.SetBinding(ConversationTab.LVConversationItemSourceProperty, "Conversations");
            tab.SetBinding(ConversationTab.NavigateToConversationCommandProperty, "NavigateToConversationCommand");
            var listView = tab.FindByName<ListView>("ConversationListView");
            // The row index is the conversation's position in menu.Conversations, which the bound
            // list view shows in the same order.
            listView.NotifyRowTapped(menu.Conversations.IndexOf(menu.Conversations.First(c => c.Subject == subject)), null);

            var vm = (ConversationViewModel)app.WaitFor<Conversation>().BindingContext;
            Until(() => vm.IsContainerVisible);
            Assert.Equal(subject, vm.Conversation.Subject);
            Assert.Equal("Is my medical still valid?", vm.Messages.Single().Body);
        }

        [Fact]
        public void ConversationsOfflineShowTheNoConnectionMessageAndGoBack()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            var shown = Alerts.Shown.Count;
            // The disconnection is undone in finally, so it does not outlast this test even when
            // the wait throws.
            CrossConnectivity.SetConnected(false);
            try
            {
                var tiles = StartedApp.VisualElements(app.CurrentPage).OfType<MenuGrid>().Single();
                tiles.MenuList.Single(i => i.Page == "ConversationList").NavigateCommand.Execute("ConversationList");
                // The wait ends on the main menu only after the conversation list has been shown,
                // which proves the app went to the list and came back.
                app.WaitFor(p => p is MainMenu && app.ShownPages.Any(s => s is ConversationList), "The main menu again");
            }
            finally
            {
                CrossConnectivity.SetConnected(true);
            }
            // The alerts raised since the count was taken must be exactly the connection message.
            Assert.Equal(new[] { "Something went wrong. Please check your connection and try again." }, Alerts.Shown.Skip(shown));
        }

        [Fact]
        public void ReplyAfterTheSessionEndedLogsOut()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            var listVm = (ConversationListViewModel)OpenConversationList(app).BindingContext;
            listVm.NavigateToConversionCommand.Execute(listVm.Conversations.First(c => c.Subject == "November payslip"));
            var vm = (ConversationViewModel)app.WaitFor<Conversation>().BindingContext;
            Until(() => vm.IsContainerVisible);

            var shown = Alerts.Shown.Count;
            // The server no longer knows the session's token.
            ApiServiceBase.AccessToken = "ended-session";
            vm.Body = "Are you there?";
            vm.SendReplyCommand.Execute();

            // An ended session sends the app to the RememberedUser page with a single
            // session-expired alert.
            app.WaitFor<RememberedUser>();
            Assert.Equal(new[] { "Your session has expired. Please log in again." }, Alerts.Shown.Skip(shown));
        }

        /// <summary>Taps the main menu's conversations tile and waits for the list to have synced.</summary>
        static ConversationList OpenConversationList(StartedApp app)
        {
            var tiles = StartedApp.VisualElements(app.CurrentPage).OfType<MenuGrid>().Single();
            var tile = tiles.MenuList.Single(i => i.Page == "ConversationList");
            // The tile's command is run with the tile's own page name as its parameter.
            tile.NavigateCommand.Execute(tile.Page);
            var list = app.WaitFor<ConversationList>();
            var vm = (ConversationListViewModel)list.BindingContext;
            // The list counts as synced when its container is visible and it is not busy.
            Until(() => vm.IsContainerVisible && !vm.IsBusy);
            return list;
        }

        /// <summary>Taps "add recipient", types in the search popup and picks the one person found.</summary>
        static UserEntity PickRecipient(StartedApp app, AddConversationViewModel vm, string search)
        {
            vm.SearchRecipientCommand.Execute();
            var popup = app.WaitFor<ConversationReceiptSearch>();
            var searchVm = (ConversationReceiptSearchViewModel)popup.BindingContext;
            popup.FindByName<Entry>("EntrySearch").Text = search;
            // Callers give text that matches one person, since Single below needs exactly one
            // result.
            Until(() => !searchVm.IsSearching && searchVm.Recipients.Count == 1);
            var user = searchVm.Recipients.Single();
            searchVm.SelectRecipientCommand.Execute(user);
            return user;
        }

        /// <summary>
        /// Forwards to StartedApp.Until without a label, so the tests here can pass just a
        /// condition.
        /// </summary>
        internal static void Until(Func<bool> condition) => StartedApp.Until(condition);
    }
}
