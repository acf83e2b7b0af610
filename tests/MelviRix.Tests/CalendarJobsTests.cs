/*
 * Exercises the seafarer's calendar and appointment screens by running their view models' commands
 * and tapping list rows, then checks both what the screens show and what the server holds.
 * OpenCalendar is the entry point for most tests. OpenAppointments and OpenDetails build on it to
 * reach one appointment, and StartBooking fills the booking form up to the point where a
 * transaction mode is chosen. After each change, the tests read the user's appointments back
 * through the app's own calendar appointment manager. Where an event should reach the phone, they
 * ask the ICalendarService resolved from the app's container whether it exists. Expected dates of
 * seeded appointments are built with TestServer.SeedDay.
 */
using System;
using System.Linq;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.Helpers;
using MelviRix.ViewModels.CalendarViewModels;
using MelviRix.ViewModels.PopUpViewModels;
using MelviRix.Views;
using MelviRix.Views.Calendar;
using MelviRix.Views.PopUp;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The seafarer's calendar and appointments. No menu entry opens the calendar, so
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
            Assert.Contains(entries, e => e.Subject == "MV Nordic Tern - On board" && e.StartTime == TestServer.SeedDay(2026, 7, 4));
            Assert.Contains(entries, e => e.Subject == "Expired Document: [C1/D crew visa]" && e.StartTime == TestServer.SeedDay(2026, 5, 9));
            // The office's internal booking (status 14, mode 8) from 10:00, shown from a minute before.
            Assert.Contains(entries, e => e.Subject == "Contract signing" && e.StartTime == TestServer.SeedDay(2027, 1, 19).AddHours(10).AddMinutes(-1));
            // Checking for the planned voyage before and after SyncCommand shows that the sync
            // itself put it into the phone calendar.
            var phoneCalendar = (ICalendarService)app.Container.Resolve(typeof(ICalendarService));
            var planned = TestServer.SeedDay(2027, 2, 10);
            Assert.False(phoneCalendar.EventExists(planned, planned, "MV Aurora Spirit - Planned"));

            vm.SyncCommand.Execute();

            // The wait covers both the busy flag and the event, so the test goes on only when the
            // sync has finished and the event is there.
            SeafarerSession.Until(() => !vm.IsBusy && phoneCalendar.EventExists(planned, planned, "MV Aurora Spirit - Planned"), "the phone calendar synced");
            // An expired document is synced too, as an event whose start and end are the same
            // date.
            Assert.True(phoneCalendar.EventExists(TestServer.SeedDay(2026, 12, 31), TestServer.SeedDay(2026, 12, 31), "Expired Document: [Seaman's book]"));
        }

        [Fact]
        public void BookAnAppointment()
        {
            var app = SeafarerSession.SignIn();
            var calendar = OpenCalendar(app);
            // The real booking later in this test uses the first weekday at least 14 days ahead.
            var day = NextWeekday(DateTime.Today.AddDays(14));
            var vm = StartBooking(app, calendar, "Manila", "Contract signing");
            vm.SelectedTxnMode = vm.TxnModeList.Single(m => m.Description == "Face to face at the office");
            vm.PopUpPersonCommand.Execute();
            var people = (CalendarPersonPopUpViewModel)app.WaitFor<CalendarPersonPopUp>().BindingContext;
            people.GetPerson.Execute(people.Persons.Single(p => p.FullName.StartsWith("Per")));
            app.WaitFor<CalendarAddAppointment>();
            SeafarerSession.Until(() => vm.CalendarTimeList?.Count > 1, "time slots offered");
            // Per Olsen holds 09:00 to 09:20 on the seed's January 12th: the server refuses that slot.
            var held = TestServer.SeedDay(2027, 1, 12);
            vm.SelectedAppointmentDate = held;
            vm.SelectedCalendarTime = vm.CalendarTimeList.Single(t => t.AppointmentTime == "09:00 AM - 09:30 AM");
            vm.SaveCommand.Execute();

            // The refusal must leave no phone event for the held half hour and no success alert.
            Alerts.WaitFor(Constants.APPOINTMENT_OVERLAPS_WITH_EXISTING);
            var phoneCalendar = (ICalendarService)app.Container.Resolve(typeof(ICalendarService));
            Assert.False(phoneCalendar.EventExists(held.AddHours(9), held.AddHours(9.5), "Contract signing"));
            Assert.DoesNotContain("You have successfully booked an appointment.", Alerts.Shown);
            // Choosing the same person again must reset the time label and rebuild the slots
            // without duplicates, so the held slot is still offered exactly once.
            vm.PopUpPersonCommand.Execute();
            people = (CalendarPersonPopUpViewModel)app.WaitFor<CalendarPersonPopUp>().BindingContext;
            people.GetPerson.Execute(people.Persons.Single(p => p.FullName.StartsWith("Per")));
            var page = app.WaitFor<CalendarAddAppointment>();
            SeafarerSession.Until(() => ((Xamarin.Forms.Label)page.FindByName("lblTime")).Text == "Select Time", "the time cleared for the person chosen again");
            var slots = ((Xamarin.Forms.Picker)page.FindByName("TimeAppointmentPicker")).Items;
            Assert.Single(slots, s => s == "09:00 AM - 09:30 AM");
            // Comparing the distinct count with the full count fails if any slot text appears
            // twice.
            Assert.Equal(slots.Distinct().Count(), slots.Count);
            vm.SelectedAppointmentDate = day;
            vm.SelectedCalendarTime = vm.CalendarTimeList[0];
            vm.SaveCommand.Execute();

            Alerts.WaitFor("You have successfully booked an appointment.");
            // The booking is found by date and transaction among the appointments of status 3 as
            // the server now has them. Single fails if the save stored it twice or not at all.
            var booked = AppointmentsOfStatus(app, 3).Single(a => a.Date == day && a.TransactionName == "Contract signing");
            Assert.Equal("Manila", booked.Location);
            // The phone event runs from the booked day plus the stored start time to the day plus
            // the stored end time.
            Assert.True(phoneCalendar.EventExists(day.Add(booked.StartTime), day.Add(booked.EndTime), "Contract signing"));
        }

        [Fact]
        public void BookAnAppointmentWithoutASlot()
        {
            var app = SeafarerSession.SignIn();
            var calendar = OpenCalendar(app);
            var vm = StartBooking(app, calendar, "Iloilo", "Document submission");
            // With this mode the save succeeds without a date, time or person having been chosen,
            // and the server records the booking for today.
            vm.SelectedTxnMode = vm.TxnModeList.Single(m => m.Description == "Pick up at the office");
            vm.SaveCommand.Execute();

            Alerts.WaitFor("You have successfully booked an appointment.");
            Assert.Contains(AppointmentsOfStatus(app, 3), a => a.Location == "Iloilo" && a.TransactionName == "Document submission" && a.Date == DateTime.Today);
        }

        /// <summary>
        /// Opens the booking page, checks a booking needs a mode, and picks the office and the
        /// transaction from their popups.
        /// </summary>
        static CalendarAddAppointmentViewModel StartBooking(StartedApp app, CalendarExperienceViewModel calendar, string office, string transaction)
        {
            calendar.AddAppointment.Execute();
            var vm = (CalendarAddAppointmentViewModel)app.WaitFor<CalendarAddAppointment>().BindingContext;
            SeafarerSession.Until(() => vm.CalendarCountry?.result?.Count > 0, "offices loaded");
            // Saving before anything is chosen must stop at validation and set the mode error that
            // the next line reads.
            vm.SaveCommand.Execute();
            Assert.Equal("Please select transaction mode", vm.lblTransactionModeError);

            vm.PopUpCommand.Execute();
            var offices = (CalendarCountryPopUpViewModel)app.WaitFor<CalendarCountryPopUp>().BindingContext;
            offices.GetCountry.Execute(offices.OfficeLocations.Single(o => o.Location == office));
            app.WaitFor<CalendarAddAppointment>();
            // Transactions depend on the office, so they are awaited only after the office popup
            // has closed.
            SeafarerSession.Until(() => !vm.IsBusy && vm.CalendarTransaction?.Count > 0, "transactions loaded");
            vm.PopUpTransactionCommand.Execute();
            var transactions = (CalendarTransactionPopUpViewModel)app.WaitFor<CalendarTransactionPopUp>().BindingContext;
            transactions.GetCountry.Execute(transactions.Transactions.Single(t => t.Name == transaction));
            app.WaitFor<CalendarAddAppointment>();
            // Modes and people are awaited together because callers pick from TxnModeList and may
            // open the person popup straight away.
            SeafarerSession.Until(() => vm.TxnModeList?.Count > 0 && vm.CalendarPerson?.Count > 0, "modes and people loaded");
            return vm;
        }

        static DateTime NextWeekday(DateTime day)
        {
            // Weekend days are skipped one at a time: a Saturday becomes the following Monday, a
            // Sunday becomes the next day, and a weekday is returned unchanged.
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                day = day.AddDays(1);
            return day;
        }

        [Fact]
        public void ViewMyAppointments()
        {
            var app = SeafarerSession.SignIn();

            var vm = OpenAppointments(app);

            // Appointment 3 is the seeded reservation. Its list row shows the date as month name,
            // day and year, and the time as a text range.
            var reserved = vm.Appointments.Single(a => a.AppointmentID == 3);
            Assert.Equal("Medical referral", reserved.TransactionName);
            Assert.Equal(TestServer.SeedDay(2027, 1, 12).ToString("MMMM dd,yyyy"), reserved.ListDate);
            Assert.Equal("09:00 AM - 09:20 AM", reserved.ListTime);
            Assert.Equal("#46C846", reserved.StatusColor);
            // Appointments 9, 10 and 11 must each carry their own status name, in that order.
            Assert.Equal(new[] { "Proposed", "Pending internal approval", "Pending external approval" },
                new[] { 9, 10, 11 }.Select(id => vm.Appointments.Single(a => a.AppointmentID == id).StatusName));
        }

        [Fact]
        public void ViewAppointmentDetails()
        {
            var app = SeafarerSession.SignIn();

            var vm = OpenDetails(app, 3);

            // The details page shows the date as dd.MM.yyyy, unlike the list's long month form.
            Assert.Equal("Manila", vm.Appointment.Location);
            Assert.Equal("Per", vm.Appointment.FirstName);
            Assert.Equal(TestServer.SeedDay(2027, 1, 12).ToString("dd.MM.yyyy"), vm.AppointmentDate);
            Assert.True(vm.IsActionVisible);
        }

        [Fact]
        public void ReadAppointmentComments()
        {
            var app = SeafarerSession.SignIn();
            var details = OpenDetails(app, 3);

            // Comments open from the details page of appointment 3, which carries exactly one
            // comment.
            details.CommentsCommand.Execute();

            var page = app.WaitFor<CalendarAppointmentComments>();
            var vm = (CalendarAppointmentCommentsViewModel)page.BindingContext;
            SeafarerSession.Until(() => vm.Comments?.Count > 0, "comments shown");
            Assert.Equal("Reserved; the clinic expects you at 09:00.", vm.Comments.Single().Comment);
        }

        [Fact]
        public void CancelAnAppointment()
        {
            var app = SeafarerSession.SignIn();
            OpenByName(app, "CalendarCancelAppointment");
            var page = app.WaitFor<CalendarCancelAppointment>();
            var vm = (CalendarCancelAppointmentViewModel)page.BindingContext;
            // The page is ready once the user's appointments have been assigned and nothing is
            // loading.
            SeafarerSession.Until(() => vm.AppointmentUser != null && !vm.IsBusy, "pending appointments loaded");
            // Saving with no appointment chosen must only set the error text.
            vm.SaveCommand.Execute();
            Assert.Equal("Please select an Appointment to Cancel.", vm.lblAppointmentError);

            // The popup is opened after the date is set, and appointment 6 must be in its listing
            // or Single throws.
            vm.SelectedAppointmentDate = TestServer.SeedDay(2027, 1, 15);
            vm.PopUpCommand.Execute();
            var popup = (CalendarAppointmentPopUpViewModel)app.WaitFor<CalendarAppointmentPopUp>().BindingContext;
            popup.GetAppointment.Execute(popup.AppointmentListing.Single(a => a.AppointmentID == 6));
            app.WaitFor<CalendarCancelAppointment>();
            // The office shown for the chosen appointment is the sign that the choice reached the
            // cancel page.
            SeafarerSession.Until(() => vm.OfficeDisplay == "Manila", "the appointment chosen");
            vm.Comment = "I sail earlier than planned.";
            vm.SaveCommand.Execute();

            Alerts.WaitFor("You have successfully cancelled an appointment.");
            // The cancellation and its comment are checked among the server's appointments of
            // status 1.
            var cancelled = AppointmentsOfStatus(app, 1);
            Assert.Contains(cancelled, a => a.AppointmentID == 6 && a.Comment == "I sail earlier than planned.");
        }

        [Fact]
        public void DeclineAProposedAppointment()
        {
            var app = SeafarerSession.SignIn();
            var details = OpenDetails(app, 4);
            details.ActionCommand.Execute();
            var popup = (AppointmentActionPopUpViewModel)app.WaitFor<AppointmentActionPopUp>().BindingContext;
            // For a proposed appointment, the action popup asks to decline the proposed schedule.
            Assert.Equal("Are you sure you want to decline the proposed schedule?", popup.ActionDisplay);
            popup.Comment = "Please propose another day.";
            popup.SaveCommand.Execute();

            Alerts.WaitFor("You have decline the appointment.");
            app.WaitFor<CalendarAppointmentDetails>();
            // The decline comment is stored on appointment 4 among the appointments of status 8,
            // and the details page must then hide its actions.
            Assert.Equal("Please propose another day.", AppointmentsOfStatus(app, 8).Single(a => a.AppointmentID == 4).Comment);
            SeafarerSession.Until(() => !details.IsActionVisible, "the declined appointment's actions hidden");
        }

        [Fact]
        public void RescheduleAnAppointment()
        {
            var app = SeafarerSession.SignIn();
            var details = OpenDetails(app, 5);
            var day = NextWeekday(DateTime.Today.AddDays(7));
            details.RescheduleCommand.Execute();
            var popup = (AppointmentReschedulePopUpViewModel)app.WaitFor<AppointmentReschedulePopUp>().BindingContext;
            // More than one slot is needed because the second one, at index 1, is chosen below.
            SeafarerSession.Until(() => popup.CalendarTimeList?.Count > 1, "time slots offered");
            popup.SelectedAppointmentDate = day;
            popup.SelectedCalendarTime = popup.CalendarTimeList[1];
            popup.Comment = "A course was moved to that week.";
            popup.SaveCommand.Execute();

            Alerts.WaitFor("You have successfully reschedule an appointment.");
            app.WaitFor<CalendarAppointmentDetails>();
            // The details view model already shown must update to the new date, in dd.MM.yyyy
            // form, and report the rescheduled status.
            SeafarerSession.Until(() => details.AppointmentDate == day.ToString("dd.MM.yyyy"), "the new date shown");
            Assert.Equal("For reschedule", details.Appointment.StatusName);
        }

        /// <summary>Opens a page by its registered name through the menu's command.</summary>
        static void OpenByName(StartedApp app, string page)
        {
            var mainMenu = app.WaitFor<MainMenu>();
            // Only the first tile's command is used, with the page name as its parameter. First
            // throws if the main menu has no tile grid or the grid has no tiles.
            StartedApp.VisualElements(mainMenu).OfType<MenuGrid>().First().MenuList.First().NavigateCommand.Execute(page);
        }

        /// <summary>The signed-in user's appointments of a status, as the server has them now.</summary>
        static System.Collections.Generic.List<Entities.CommonEntities.CalendarAppointment.CalendarAppointmentUserEntity> AppointmentsOfStatus(StartedApp app, int status)
        {
            var manager = (Managers.CalendarAppointment.ICalendarAppointmentManager)app.Container.Resolve(typeof(Managers.CalendarAppointment.ICalendarAppointmentManager));
            // The status number is sent as its decimal text, so 3 becomes "3". Going through the
            // app's own manager lets tests check the server's state without opening another
            // screen.
            return StartedApp.Result(manager.RetrieveAppointmentsPerUser(SeafarerSession.UserName, status.ToString())).ToList();
        }

        static CalendarAppointmentListViewModel OpenAppointments(StartedApp app)
        {
            OpenCalendar(app).ViewAppointmentListCommand.Execute();
            var page = app.WaitFor<CalendarAppointmentList>();
            var vm = (CalendarAppointmentListViewModel)page.BindingContext;
            // An empty list counts as not ready, so this waits for at least one appointment.
            SeafarerSession.Until(() => !vm.IsBusy && vm.Appointments?.Count > 0, "appointments listed");
            return vm;
        }

        /// <summary>Opens the appointment list and taps the appointment.</summary>
        static CalendarAppointmentDetailsViewModel OpenDetails(StartedApp app, int appointmentId)
        {
            var list = OpenAppointments(app);
            // The tap uses the appointment's position in Appointments as the row index. That holds
            // only while the page has exactly one ListView, showing that collection in the same
            // order.
            var listView = StartedApp.VisualElements(app.CurrentPage).OfType<Xamarin.Forms.ListView>().Single();
            listView.NotifyRowTapped(list.Appointments.IndexOf(list.Appointments.Single(a => a.AppointmentID == appointmentId)));
            var page = app.WaitFor<CalendarAppointmentDetails>();
            var vm = (CalendarAppointmentDetailsViewModel)page.BindingContext;
            // IsDetailVisible marks the appointment as loaded into the details page.
            SeafarerSession.Until(() => !vm.IsBusy && vm.IsDetailVisible, "the appointment shown");
            return vm;
        }

        static CalendarExperienceViewModel OpenCalendar(StartedApp app)
        {
            OpenByName(app, "CalendarExperience");
            var page = app.WaitFor<CalendarExperience>();
            var vm = (CalendarExperienceViewModel)page.BindingContext;
            // The calendar counts as open once it has entries and is not busy, and callers then
            // read or act on those entries.
            SeafarerSession.Until(() => !vm.IsBusy && vm.CalendarExperienceCollection?.Count > 0, "calendar entries shown");
            return vm;
        }
    }
}
