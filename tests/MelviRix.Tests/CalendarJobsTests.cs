using System;
using System.Linq;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.Helpers;
using MelviRix.ViewModels.CalendarViewModels;
using MelviRix.Views;
using MelviRix.Views.Calendar;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// Jobs M1-M8, the seafarer's calendar and appointments. No menu entry opens the calendar, so
    /// each test opens it by its registered name from the main menu, through the command the
    /// menu's tiles run with their page's name.
    /// </summary>
    public class CalendarJobsTests
    {
        [Fact]
        public void ViewMyCalendar()
        {
            var app = SeafarerSession.SignIn();
            var vm = OpenCalendar(app);

            var entries = vm.CalendarExperienceCollection;
            Assert.Contains(entries, e => e.Subject == "MV Nordic Tern - On board" && e.StartTime == new DateTime(2026, 7, 4));
            Assert.Contains(entries, e => e.Subject == "Expired Document: [C1/D crew visa]" && e.StartTime == new DateTime(2026, 5, 9));
            var phoneCalendar = (ICalendarService)app.Container.Resolve(typeof(ICalendarService));
            var planned = new DateTime(2027, 2, 10);
            Assert.False(phoneCalendar.EventExists(planned, planned, "MV Aurora Spirit - Planned"));

            vm.SyncCommand.Execute();

            SeafarerSession.Until(() => !vm.IsBusy && phoneCalendar.EventExists(planned, planned, "MV Aurora Spirit - Planned"), "the phone calendar synced");
            Assert.True(phoneCalendar.EventExists(new DateTime(2026, 12, 31), new DateTime(2026, 12, 31), "Expired Document: [Seaman's book]"));
        }

        static CalendarExperienceViewModel OpenCalendar(StartedApp app)
        {
            var mainMenu = app.WaitFor<MainMenu>();
            var menuCommand = StartedApp.VisualElements(mainMenu).OfType<MenuGrid>().First().MenuList.First().NavigateCommand;
            menuCommand.Execute("CalendarExperience");
            var page = app.WaitFor<CalendarExperience>();
            var vm = (CalendarExperienceViewModel)page.BindingContext;
            SeafarerSession.Until(() => !vm.IsBusy && vm.CalendarExperienceCollection?.Count > 0, "calendar entries shown");
            return vm;
        }
    }
}
