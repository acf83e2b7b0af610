using System;
using System.Linq;
using System.Threading;
using MelviRix.Common.LocalStorage;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.Entities.User;
using MelviRix.ViewModels;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.ViewModels.AuthorizationViewModels.Login;
using MelviRix.Views;
using MelviRix.Views.Authorization;
using MelviRix.Views.Authorization.LoginViews;
using MelviRix.Views.Inbox;
using Xamarin.Forms;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// Jobs N1-N7: the seafarer's inbox (list and search, read, reply, new message and its
    /// recipients), the applicant's conversations tab and the legacy inbox.
    /// </summary>
    public class ConversationJobsTests
    {
        [Fact]
        public void ViewAndSearchMyConversations()
        {
            var app = SignInAsSeafarer();

            var list = OpenConversationList(app);
            var vm = (ConversationListViewModel)list.BindingContext;
            Assert.Contains(vm.Conversations, c => c.Subject == "Joining instructions, MV Nordic Tern");
            Assert.Contains(vm.Conversations, c => c.Subject == "November payslip");

            list.FindByName<Entry>("EntrySearch").Text = "payslip";
            Until(() => vm.Conversations.Count > 0 && vm.Conversations.All(c => c.Subject == "November payslip"));

            list.FindByName<Entry>("EntrySearch").Text = "no such words";
            Until(() => vm.IsNoRecordVisible && vm.Conversations.Count == 0);
            Assert.Equal("No Results.", vm.ResultRecord);
        }

        [Fact]
        public void ReadAConversation()
        {
            var app = SignInAsSeafarer();
            var list = OpenConversationList(app);
            var listVm = (ConversationListViewModel)list.BindingContext;

            listVm.NavigateToConversionCommand.Execute(listVm.Conversations.First(c => c.Subject == "November payslip"));

            var page = app.WaitFor<Conversation>();
            var vm = (ConversationViewModel)page.BindingContext;
            Until(() => vm.IsContainerVisible);
            Assert.Equal("Liza Garcia", vm.Participants);
            Assert.Equal(new[] { "The overtime for 12 November is missing from my payslip.", "It will be paid with the December wages." },
                vm.Messages.Select(m => m.Body));
        }

        [Fact]
        public void ReplyInAConversation()
        {
            var app = SignInAsSeafarer();
            var list = OpenConversationList(app);
            var listVm = (ConversationListViewModel)list.BindingContext;
            listVm.NavigateToConversionCommand.Execute(listVm.Conversations.First(c => c.Subject == "November payslip"));
            var vm = (ConversationViewModel)app.WaitFor<Conversation>().BindingContext;
            Until(() => vm.IsContainerVisible);

            var text = "Thank you, noted " + Guid.NewGuid().ToString("N").Substring(0, 6);
            vm.Body = text;
            Assert.True(vm.SendReplyCommand.CanExecute());
            vm.SendReplyCommand.Execute();

            Until(() => vm.CanTapped && vm.Messages.Any(m => m.Body == text));
            Assert.Equal(string.Empty, vm.Body);
            Assert.False(vm.SendReplyCommand.CanExecute());
        }

        [Fact]
        public void StartANewConversation()
        {
            var app = SignInAsSeafarer();
            var listVm = (ConversationListViewModel)OpenConversationList(app).BindingContext;
            listVm.NavigateToAddCommand.Execute();
            var vm = (AddConversationViewModel)app.WaitFor<AddConversation>().BindingContext;

            PickRecipient(app, vm, "Liza");
            Until(() => vm.Recipients.Count == 1);
            var subject = "Leave dates " + Guid.NewGuid().ToString("N").Substring(0, 6);
            vm.Subject = subject;
            Assert.False(vm.SendMessageCommand.CanExecute());
            vm.Message = "Can I start my leave on 20 January?";
            Assert.True(vm.SendMessageCommand.CanExecute());
            vm.SendMessageCommand.Execute();

            app.WaitFor<ConversationList>();
            Until(() => listVm.IsContainerVisible && listVm.Conversations.Any(c => c.Subject == subject));
            Assert.Equal("Liza Garcia", listVm.Conversations.First(c => c.Subject == subject).Participants.Single().DisplayName);
        }

        [Fact]
        public void FindAndPickMessageRecipients()
        {
            var app = SignInAsSeafarer();
            ((ConversationListViewModel)OpenConversationList(app).BindingContext).NavigateToAddCommand.Execute();
            var vm = (AddConversationViewModel)app.WaitFor<AddConversation>().BindingContext;

            PickRecipient(app, vm, "gra");
            Until(() => vm.Recipients.Count == 1);
            Assert.Equal(104, vm.Recipients.Single().UserId);

            // The same person again is not added twice.
            PickRecipient(app, vm, "Grace");
            app.WaitFor<AddConversation>();
            Thread.Sleep(1200);
            Assert.Single(vm.Recipients);

            vm.RemoveRecipientCommand.Execute(vm.Recipients.Single());
            Assert.Empty(vm.Recipients);
        }

        /// <summary>Starts the app, agrees to the privacy statement and signs Maria in with her password.</summary>
        internal static StartedApp SignInAsSeafarer()
        {
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();
            ((PrivacyStatementViewModel)app.CurrentPage.BindingContext).AgreeCommand.Execute();
            // Her PIN is already on this device, so the password leads straight to the main menu.
            ((IPinStorage)app.Container.Resolve(typeof(IPinStorage))).SaveUser("maria.santos@mail.example", "Maria", "Santos", "1234");
            app.WaitFor<LoginUserTypeOptions>();
            ((LoginUserTypeOptionsViewModel)app.CurrentPage.BindingContext).SeafarerCommand.Execute();
            var vm = (LoginViewModel)app.WaitFor<Login>().BindingContext;
            vm.Username = "maria.santos@mail.example";
            vm.Password = "Anchor#2024";
            vm.btnLoginCommand.Execute();
            app.WaitFor<MainMenu>();
            return app;
        }

        /// <summary>Taps the main menu's conversations tile and waits for the list to have synced.</summary>
        static ConversationList OpenConversationList(StartedApp app)
        {
            var tiles = StartedApp.VisualElements(app.CurrentPage).OfType<MenuGrid>().Single();
            var tile = tiles.MenuList.Single(i => i.Page == "ConversationList");
            tile.NavigateCommand.Execute(tile.Page);
            var list = app.WaitFor<ConversationList>();
            var vm = (ConversationListViewModel)list.BindingContext;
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
            Until(() => !searchVm.IsSearching && searchVm.Recipients.Count == 1);
            var user = searchVm.Recipients.Single();
            searchVm.SelectRecipientCommand.Execute(user);
            return user;
        }

        static void Until(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("The condition was not met.");
                Thread.Sleep(20);
            }
        }
    }
}
namespace MelviRix.Tests
{
    public class ScratchTests
    {
        [Fact]
        public void Probe()
        {
            var app = ConversationJobsTests.SignInAsSeafarer();
            var cm = (MelviRix.Managers.Conversation.IConversationManager)app.Container.Resolve(typeof(MelviRix.Managers.Conversation.IConversationManager));
            var mm = (MelviRix.Managers.Conversation.IConversationMessageManager)app.Container.Resolve(typeof(MelviRix.Managers.Conversation.IConversationMessageManager));
            Console.WriteLine("DBG c " + cm.GetConversations("maria.santos@mail.example").Result.StatusCode);
            Console.WriteLine("DBG m " + mm.GetConversationMessages("maria.santos@mail.example", 2).Result.StatusCode);
            var t = mm.UpdateLastReadMessage(new MelviRix.Entities.UpdateLastReadMessageEntity { ConversationId = 2, MessageId = 5, Username = "maria.santos@mail.example" });
            Console.WriteLine("DBG wait " + t.Wait(5000) + " " + t.Status + " " + t.Exception);
        }
    }
}
