/*
 * Drives the seafarer's document screens through a signed-in app. Each test signs in with
 * SeafarerSession and opens the document list from its main menu tile with OpenDocuments. It then
 * runs the view models' commands and taps visual elements as a user would, and waits for the page
 * or alert that should follow. Filter and sort go through popups: a toggle button is clicked by
 * its text, the popup's apply command runs, and the test polls the list's view model until it has
 * reloaded. SeafarerSession is public and static, so other test classes can reuse its sign-in and
 * tile steps.
 */
using System.Linq;
using MelviRix.Common.LocalStorage;
using MelviRix.CustomControls.ButtonControl;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.Managers.Notification;
using MelviRix.ViewModels;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.ViewModels.AuthorizationViewModels.Login;
using MelviRix.ViewModels.DocumentViewModels;
using MelviRix.Views;
using MelviRix.Views.Authorization;
using MelviRix.Views.Document;
using MelviRix.Views.Help;
using MelviRix.Views.Payroll.PDFViewer;
using Xamarin.Forms;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The seafarer's documents: the list from the main menu tile, the filter and
    /// sort popups, a document's PDF and the documents help.
    /// </summary>
    public class DocumentJobsTests
    {
        [Fact]
        public void ViewMyDocuments()
        {
            var app = SeafarerSession.SignIn();

            var vm = OpenDocuments(app);

            // The vessel and selection come from the seafarer's current service in the test data,
            // which the list shows before any filter is applied.
            Assert.Equal("MV Nordic Tern", vm.CurrentServiceReqEntity.CurrentServiceVessel);
            Assert.True(vm.CurrentServiceReqEntity.ServiceSelected);
            // The groups are read by their LongName, in the order the list shows them; the other
            // checks find a group by its ShortName code instead.
            Assert.Equal(new[] { "CERTIFICATE", "MEDICAL", "PASSPORT", "SEAMAN'S BOOK" }, vm.GroupedDocumentStatuses.Select(g => g.LongName));
            // The two Single calls require exactly one SMB group holding exactly one document, so
            // a second seaman's book in the data fails here.
            var book = vm.GroupedDocumentStatuses.Single(g => g.ShortName == "SMB").Single();
            Assert.Equal("Seaman's book", book.DocumentTitle);
            Assert.Equal("SOON TO EXPIRE", book.DocumentItemStatus);
            Assert.Equal("COMPLIED", vm.GroupedDocumentStatuses.Single(g => g.ShortName == "PAS").Single().DocumentItemStatus);
        }

        [Fact]
        public void FilterDocuments()
        {
            var app = SeafarerSession.SignIn();
            var vm = OpenDocuments(app);
            // The whole list is flattened and kept before filtering, so that the wait after the
            // filter can compare against this count.
            var listed = vm.GroupedDocumentStatuses.SelectMany(g => g).ToList();
            var status = listed.Single(d => d.DocumentTitle == "Seaman's book").DocumentItemStatus;
            // The expected titles are the documents sharing the seaman's book's status, kept in
            // the list's current order, because the filtered list must match them in that same
            // order.
            var expected = listed.Where(d => d.DocumentItemStatus == status).Select(d => d.DocumentTitle).ToList();
            // Without a document of another status the filter would leave the count unchanged, and
            // the wait below could never end.
            Assert.True(listed.Count > expected.Count);

            // PopUpCommand takes the popup page's name as a string.
            vm.PopUpCommand.Execute("DocumentFilterPopup");
            var popup = app.WaitFor<DocumentFilterPopup>();
            // The filter's toggle buttons carry the status text itself, so the status read from
            // the list picks the matching button.
            Tap(popup, status);
            ((DocumentFilterPopupViewModel)popup.BindingContext).ApplyCommand.Execute();

            app.WaitFor<DocumentList>();
            // The list reloads after its calls return, and IsBusy can still be false before the
            // reload starts, so the wait also needs fewer documents than before.
            SeafarerSession.Until(() => !vm.IsBusy && vm.StackIsVisible && vm.GroupedDocumentStatuses.Sum(g => g.Count) < listed.Count, "the list filtered");
            Assert.Equal(expected, vm.GroupedDocumentStatuses.SelectMany(g => g).Select(d => d.DocumentTitle).ToList());
        }

        [Fact]
        public void SortDocuments()
        {
            var app = SeafarerSession.SignIn();
            var vm = OpenDocuments(app);
            // The certificates are read again on every call, because sorting changes the grouped
            // list that this function walks.
            string[] Certificates() => vm.GroupedDocumentStatuses.Single(g => g.ShortName == "CER").Select(d => d.DocumentTitle).ToArray();
            // In the default order, by name ascending, the chief mate certificate comes before the
            // GMDSS one.
            Assert.Equal(new[] { "Chief Mate (STCW II/2)", "GMDSS General Operator (STCW IV/2)" }, Certificates());

            vm.PopUpCommand.Execute("DocumentSortingPopup");
            var popup = app.WaitFor<DocumentSortingPopup>();
            var sorting = (DocumentSortingPopupViewModel)popup.BindingContext;
            // Name ascending is the preset choice. Tapping the expiry option clears it, because
            // the popup holds only one choice at a time.
            Assert.True(sorting.DocumentNameAsc);
            Tap(popup, "EXPIRY DATE (Oldest to Newest)");
            Assert.False(sorting.DocumentNameAsc);
            sorting.ApplyCommand.Execute();

            app.WaitFor<DocumentList>();
            // The wait is for SortNumber to reach 3, the value this test expects after the
            // expiry-date choice is applied, and for the list to be shown and idle again.
            SeafarerSession.Until(() => vm.SortNumber == 3 && vm.StackIsVisible && !vm.IsBusy, "the list sorted");
            Assert.Equal(4, vm.GroupedDocumentStatuses.Count);
            // Sorted by expiry, oldest first, the two certificates come in the reverse of their
            // name order.
            Assert.Equal(new[] { "GMDSS General Operator (STCW IV/2)", "Chief Mate (STCW II/2)" }, Certificates());
        }

        [Fact]
        public void OpenDocumentFile()
        {
            var app = SeafarerSession.SignIn();
            var vm = OpenDocuments(app);
            // The current page is kept so that the check after the empty command can compare by
            // identity.
            var list = app.CurrentPage;
            // The command run without an item opens nothing and leaves the list as it is.
            vm.NavigateToDetail.Execute(null);
            // Nothing can be polled for to prove that no navigation happened, so the test pauses
            // for 200 ms before checking that the page is unchanged.
            StartedApp.Idle(System.TimeSpan.FromMilliseconds(200));
            Assert.Same(list, app.CurrentPage);

            var listView = StartedApp.VisualElements(list).OfType<ListView>().Single();
            // With a grouped list, NotifyRowTapped takes the group index and the index within the
            // group. Here (index of PAS, 0) taps the passport group's first row, as a real tap
            // would.
            listView.NotifyRowTapped(vm.GroupedDocumentStatuses.IndexOf(vm.GroupedDocumentStatuses.Single(g => g.ShortName == "PAS")), 0);

            var pdf = app.WaitFor<PdfPage>();
            var pdfVm = (PdfPageViewModel)pdf.BindingContext;
            // The PDF address carries the passport's document id from the test data as its sfdocid
            // query value.
            Assert.Contains("sfdocid=8101", pdfVm.PDFURL);
            // The PDF page's title is the group's long name, not the document's own title.
            Assert.Equal("PASSPORT", pdfVm.TemplateTitle);
        }

        [Fact]
        public void OpenDocumentsHelp()
        {
            var app = SeafarerSession.SignIn();
            var vm = OpenDocuments(app);

            // Closing the help must bring the same document list back to the top.
            vm.HelpCommand.Execute();
            var help = app.WaitFor<DocumentHelpView>();
            ((DocumentHelpViewViewModel)help.BindingContext).CloseCommand.Execute();

            app.WaitFor<DocumentList>();
        }

        [Fact]
        public void MissingDocumentHasNoFile()
        {
            var app = SeafarerSession.SignIn();
            var vm = OpenDocuments(app);
            vm.PopUpCommand.Execute("DocumentFilterPopup");
            var popup = app.WaitFor<DocumentFilterPopup>();
            // The planned sea service toggle's text is read from the popup's view model, so Tap
            // finds the button by that text.
            Tap(popup, ((DocumentFilterPopupViewModel)popup.BindingContext).PlannedSeaService);
            ((DocumentFilterPopupViewModel)popup.BindingContext).ApplyCommand.Execute();
            var list = app.WaitFor<DocumentList>();
            // The planned service's documents include a CRS group, and its appearance shows that
            // the reload is done.
            SeafarerSession.Until(() => !vm.IsBusy && vm.GroupedDocumentStatuses.Any(g => g.ShortName == "CRS"), "the planned service's documents listed");

            var listView = StartedApp.VisualElements(list).OfType<ListView>().Single();
            // The first CRS row has no file behind it. Tapping it shows an alert instead of
            // opening a PDF page, and the list stays current.
            listView.NotifyRowTapped(vm.GroupedDocumentStatuses.IndexOf(vm.GroupedDocumentStatuses.Single(g => g.ShortName == "CRS")), 0);
            Alerts.WaitFor("No Document Available.");
            Assert.Same(list, app.CurrentPage);
        }

        /// <summary>
        /// This is the shared start for every test here. It opens the tile and waits until the
        /// stack is visible and idle, so that GroupedDocumentStatuses is loaded before anything
        /// reads it.
        /// </summary>
        static DocumentListViewModel OpenDocuments(StartedApp app)
        {
            var list = SeafarerSession.OpenTile<DocumentList>(app, "DocumentList");
            var vm = (DocumentListViewModel)list.BindingContext;
            SeafarerSession.Until(() => vm.StackIsVisible && !vm.IsBusy, "documents listed");
            return vm;
        }

        /// <summary>Taps the popup's toggle button with the text.</summary>
        static void Tap(Page popup, string text)
        {
            // Single fails if no toggle button or several carry the text. The click goes to the
            // toggle's inner Button through IButtonController.SendClicked, the call a platform
            // renderer makes on a real tap.
            var toggle = StartedApp.VisualElements(popup).OfType<ToggleButton>().Single(b => b.Text == text);
            ((IButtonController)StartedApp.VisualElements(toggle).OfType<Button>().Single()).SendClicked();
        }

    }

    /// <summary>
    /// The seafarer's sign-in as the app does it on a phone where she has set her PIN before:
    /// the user-type choice, the login page with her e-mail and password, then the main menu.
    /// </summary>
    public static class SeafarerSession
    {
        /// <summary>
        /// The account comes from SignInJobsTests, so both sign-in paths use the same seafarer.
        /// </summary>
        public const string UserName = SignInJobsTests.Seafarer;

        /// <summary>
        /// Signs the seafarer (Maria unless given) in and waits for the main menu; with
        /// waitForAlerts, until the menu has loaded its alerts too.
        /// </summary>
        public static StartedApp SignIn(string userName = UserName, string password = SignInJobsTests.SeafarerPassword, string firstName = "Maria", string lastName = "Santos", bool waitForAlerts = false)
        {
            // A Start without a data folder begins at the privacy statement, as a first start
            // does.
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();
            ((IPinStorage)app.Container.Resolve(typeof(IPinStorage))).SaveUser(userName, firstName, lastName, SignInJobsTests.SeafarerPin);
            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();

            app.WaitFor<Views.Authorization.LoginViews.LoginUserTypeOptions>();
            app.ViewModel<LoginUserTypeOptionsViewModel>().SeafarerCommand.Execute();
            var login = app.WaitFor<Login>();
            var vm = (LoginViewModel)login.BindingContext;
            var notifications = (INotificationManager)app.Container.Resolve(typeof(INotificationManager));
            // The current list object is kept, so the alert wait below can tell by reference when
            // the menu has replaced it.
            var before = notifications.NotificationListRescheduledAppointment;
            vm.Username = userName;
            vm.Password = password;
            vm.btnLoginCommand.Execute();
            // The menu may open a popup over itself at once (the forced contact update).
            app.WaitFor(p => app.ShownPages.Any(s => s is MainMenu), "MainMenu");
            // The menu's alert checks set the rescheduled appointments' list just before their last alert.
            if (waitForAlerts)
                Until(() => notifications.NotificationListRescheduledAppointment != before, "the menu's alerts");
            // The returned app shows the main menu and holds the signed-in user's settings.
            return app;
        }

        /// <summary>Waits until the condition holds (what a page shows after its calls return).</summary>
        public static void Until(System.Func<bool> condition, string what) => StartedApp.Until(condition, what);

        /// <summary>Taps the main menu's tile that opens the page.</summary>
        public static TPage OpenTile<TPage>(StartedApp app, string page) where TPage : Page
        {
            // The first MenuGrid on the menu holds the tiles. Single fails if no tile, or more
            // than one, names the page, and the tile's command runs with its own Page as
            // parameter.
            var mainMenu = app.WaitFor<MainMenu>();
            var menu = StartedApp.VisualElements(mainMenu).OfType<MenuGrid>().First();
            var tile = menu.MenuList.Single(m => m.Page == page);
            tile.NavigateCommand.Execute(tile.Page);
            return app.WaitFor<TPage>();
        }
    }
}
