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

        [Fact]
        public void ViewMyAppointments()
        {
            var app = SeafarerSession.SignIn();

            var vm = OpenAppointments(app);

            var reserved = vm.Appointments.Single(a => a.AppointmentID == 3);
            Assert.Equal("Medical referral", reserved.TransactionName);
            Assert.Equal("January 12,2027", reserved.ListDate);
            Assert.Equal("09:00 AM - 09:20 AM", reserved.ListTime);
            Assert.Equal("#46C846", reserved.StatusColor);
        }

        [Fact]
        public void ViewAppointmentDetails()
        {
            var app = SeafarerSession.SignIn();

            var vm = OpenDetails(app, 3);

            Assert.Equal("Manila", vm.Appointment.Location);
            Assert.Equal("Per", vm.Appointment.FirstName);
            Assert.Equal("12.01.2027", vm.AppointmentDate);
            Assert.True(vm.IsActionVisible);
        }

        [Fact]
        public void ReadAppointmentComments()
        {
            var app = SeafarerSession.SignIn();
            var details = OpenDetails(app, 3);

            details.CommentsCommand.Execute();

            var page = app.WaitFor<CalendarAppointmentComments>();
            var vm = (CalendarAppointmentCommentsViewModel)page.BindingContext;
            SeafarerSession.Until(() => vm.Comments?.Count > 0, "comments shown");
            Assert.Equal("Reserved; the clinic expects you at 09:00.", vm.Comments.Single().Comment);
        }

        static CalendarAppointmentListViewModel OpenAppointments(StartedApp app)
        {
            OpenCalendar(app).ViewAppointmentListCommand.Execute();
            var page = app.WaitFor<CalendarAppointmentList>();
            var vm = (CalendarAppointmentListViewModel)page.BindingContext;
            SeafarerSession.Until(() => !vm.IsBusy && vm.Appointments?.Count > 0, "appointments listed");
            return vm;
        }

        /// <summary>Opens the appointment list and taps the appointment.</summary>
        static CalendarAppointmentDetailsViewModel OpenDetails(StartedApp app, int appointmentId)
        {
            var list = OpenAppointments(app);
            var listView = StartedApp.VisualElements(app.CurrentPage).OfType<Xamarin.Forms.ListView>().Single();
            listView.NotifyRowTapped(list.Appointments.IndexOf(list.Appointments.Single(a => a.AppointmentID == appointmentId)));
            var page = app.WaitFor<CalendarAppointmentDetails>();
            var vm = (CalendarAppointmentDetailsViewModel)page.BindingContext;
            SeafarerSession.Until(() => !vm.IsBusy && vm.IsDetailVisible, "the appointment shown");
            return vm;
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
