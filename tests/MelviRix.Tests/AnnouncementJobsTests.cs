using System.Linq;
using MelviRix.Models;
using MelviRix.ViewModels;
using MelviRix.Views;
using Xunit;
using static MelviRix.Tests.ConversationJobsTests;

namespace MelviRix.Tests
{
    /// <summary>
    /// Jobs O1-O2: the seafarer's announcements (news feed) from the side bar, and one read in full.
    /// </summary>
    public class AnnouncementJobsTests
    {
        [Fact]
        public void ViewAnnouncements()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);

            var vm = OpenAnnouncements(app);

            Assert.Equal(new[] { "Office hours over the holidays", "Refresher courses in January" }, vm.Announcements.Select(a => a.Subject));
            Assert.False(vm.IsNoRecordVisible);
        }

        [Fact]
        public void ReadAnAnnouncement()
        {
            var app = SeafarerSession.SignIn(waitForAlerts: true);
            var list = OpenAnnouncements(app);

            list.NavigateToDetailPageCommand.Execute(list.Announcements.First(a => a.Subject == "Refresher courses in January"));

            var vm = (AnnouncementDetailViewModel)app.WaitFor<AnnouncementDetail>().BindingContext;
            Until(() => !vm.IsBusy && vm.IsFromUrlNot);
            Assert.Equal("Training department", vm.SenderName);
            Assert.Equal("Seats are open for the basic safety refresher course starting 12 January in Manila. Book through your crewing officer.", vm.Html);
            Until(() => list.Announcements.First(a => a.Subject == "Refresher courses in January").IsRead);
        }

        /// <summary>Taps the side bar's announcements item and waits for the list to have synced.</summary>
        static AnnouncementListViewModel OpenAnnouncements(StartedApp app)
        {
            var item = StartedApp.VisualElements(app.CurrentPage).Select(e => e.BindingContext).OfType<ItemList>()
                .First(i => i.Title == "ANNOUNCEMENTS");
            item.ItemCommand.Execute();
            var vm = (AnnouncementListViewModel)app.WaitFor<AnnouncementList>().BindingContext;
            Until(() => vm.IsContainerVisible && !vm.IsBusy);
            return vm;
        }
    }
}
