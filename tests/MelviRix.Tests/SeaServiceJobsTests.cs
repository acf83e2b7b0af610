/*
 * Drives the seafarer's sea service screens from start to finish. Each test signs in through
 * SeafarerSession and opens the sea service menu tile. It then taps list rows or tab buttons on
 * the live pages and asserts on their view models. OpenMenuItem, TapRow and TapTab find the pages'
 * ListView and Button controls through StartedApp.VisualElements, so each page must have exactly
 * one matching control. Loading happens in the background, so assertions on lists or details first
 * wait with SeafarerSession.Until. OpenMenuItem already waits for the company list to fill, so a
 * test can read that list's default tab at once.
 */
using System.Linq;
using MelviRix.ViewModels;
using MelviRix.ViewModels.MenuViewModels;
using MelviRix.ViewModels.SeaService;
using MelviRix.Views;
using MelviRix.Views.Menu;
using MelviRix.Views.SeaService;
using Xamarin.Forms;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The seafarer's sea service: the menu from the main menu tile, the company's
    /// services by tab and their details, and services with other companies and their details.
    /// </summary>
    public class SeaServiceJobsTests
    {
        [Fact]
        public void OpenSeaServiceMenu()
        {
            var app = SeafarerSession.SignIn();

            var menu = SeafarerSession.OpenTile<SeafarerSeaServiceMenuView>(app, "SeafarerSeaServiceMenuView");

            var vm = (SeafarerSeaServiceMenuViewModel)menu.BindingContext;
            // The menu has exactly two entries, in this order: the company's services at index 0
            // and services with other companies at index 1. OpenMenuItem's callers rely on these
            // indexes.
            Assert.Equal(new[] { vm.SEASERVICES_TITLE_001, vm.SEASERVICES_TITLE_002 }, vm.PDList.Select(i => i.Title));
            Assert.All(vm.PDList, i => Assert.False(string.IsNullOrEmpty(i.Title)));
        }

        [Fact]
        public void ViewCompanySeaServices()
        {
            var app = SeafarerSession.SignIn();
            var page = OpenMenuItem<SeaServicesView>(app, 0);
            var vm = (SeaServicesViewModel)page.BindingContext;

            // The default tab lists one service. OpenMenuItem has already waited for the list to
            // be non-empty, so no wait is needed here.
            Assert.Equal(new[] { "MV Nordic Tern" }, Titles(vm));
            TapTab(page, "PLANNED");
            // A tab switch reloads the list in the background, so the test polls for the expected
            // count instead of reading the list at once.
            SeafarerSession.Until(() => Titles(vm).Length == 2, "planned services listed");
            // Sorted before comparing because the test does not assert the order of the planned
            // services.
            Assert.Equal(new[] { "MV Aurora Spirit", "Ship handling simulator" }, Titles(vm).OrderBy(t => t));
            TapTab(page, "HISTORY");
            SeafarerSession.Until(() => Titles(vm).Length == 3, "past services listed");
            // Only membership is checked here; the order and the other two past services are not
            // asserted.
            Assert.Contains("MV Pacific Heron", Titles(vm));
        }

        [Fact]
        public void ViewSeaServiceDetails()
        {
            var app = SeafarerSession.SignIn();
            var page = OpenMenuItem<SeaServicesView>(app, 0);

            // Row 0 of the default tab is the single service asserted in ViewCompanySeaServices.
            TapRow(page, 0);

            var detail = app.WaitFor<SeaServiceDetailView>();
            var vm = (SeaServiceDetailViewModel)detail.BindingContext;
            // The detail view model fills its entity after the page appears. The null-conditional
            // keeps the poll from throwing before the entity arrives.
            SeafarerSession.Until(() => vm.SeaServiceDetailEntity?.VesselName != null, "the service shown");
            Assert.Equal("MV Nordic Tern", vm.SeaServiceDetailEntity.VesselName);
            Assert.Equal("Chief Officer", vm.SeaServiceDetailEntity.Rank);
            // The start date is shown as day.month.year text and is compared against the server's
            // seeded day formatted the same way.
            Assert.Equal(TestServer.SeedDay(2026, 7, 4).ToString("dd.MM.yyyy"), vm.ServiceFrom);
        }

        [Fact]
        public void ViewOtherCompaniesSeaServices()
        {
            var app = SeafarerSession.SignIn();

            var page = OpenMenuItem<NonSOLTAZOSeaServiceView>(app, 1);

            var vm = (NonSOLTAZOSeaServiceListViewModel)page.BindingContext;
            // OpenMenuItem's wait covers only SeaServicesViewModel, so this list waits here for
            // both rows.
            SeafarerSession.Until(() => vm.SeaServices?.Count == 2, "other services listed");
            Assert.Equal(new[] { "MV Island Trader", "MV Luzon Star" }, vm.SeaServices.Select(s => s.VesselName));
        }

        [Fact]
        public void ViewOtherCompanySeaServiceDetails()
        {
            var app = SeafarerSession.SignIn();
            var page = OpenMenuItem<NonSOLTAZOSeaServiceView>(app, 1);
            var list = (NonSOLTAZOSeaServiceListViewModel)page.BindingContext;
            SeafarerSession.Until(() => list.SeaServices?.Count == 2, "other services listed");

            // Row 1 is the second service in the order asserted in ViewOtherCompaniesSeaServices.
            TapRow(page, 1);

            var detail = app.WaitFor<NonSOLTAZOSeaServiceDetail>();
            var vm = (NonSOLTAZOSeaServiceDetailViewModel)detail.BindingContext;
            SeafarerSession.Until(() => vm.IsDetailVisible, "the service shown");
            Assert.Equal("MV Luzon Star", vm.DetailEntity.VesselName);
            Assert.Equal("Luzon Bulk Shipping", vm.DetailEntity.Company);
            // VesselType is a sequence, so it is compared as a one-element array.
            Assert.Equal(new[] { "Bulk carrier" }, vm.DetailEntity.VesselType);
        }

        /// <summary>Opens the sea service menu and taps its entry at the index.</summary>
        static TPage OpenMenuItem<TPage>(StartedApp app, int index) where TPage : Page
        {
            var menu = SeafarerSession.OpenTile<SeafarerSeaServiceMenuView>(app, "SeafarerSeaServiceMenuView");
            TapRow(menu, index);
            var page = app.WaitFor<TPage>();
            // Only the company list is waited for here, until it is idle and holds at least one
            // service. Other pages' callers do their own waiting.
            if (page.BindingContext is SeaServicesViewModel services)
                SeafarerSession.Until(() => !services.IsBusy && services.SeaServices?.Count > 0, "services listed");
            return page;
        }

        static void TapRow(Page page, int index)
        {
            // Single throws if the page has no ListView or more than one, so a layout change makes
            // the tap fail instead of tapping the wrong list.
            StartedApp.VisualElements(page).OfType<ListView>().Single().NotifyRowTapped(index);
        }

        /// <summary>
        /// Raises Clicked through IButtonController on the one button whose text equals the tab
        /// label. Single throws if no button, or more than one, carries that text.
        /// </summary>
        static void TapTab(Page page, string text)
        {
            ((IButtonController)StartedApp.VisualElements(page).OfType<Button>().Single(b => b.Text == text)).SendClicked();
        }

        /// <summary>
        /// Returns an empty array while the list is still null, so the tab waits can poll Length
        /// without a null check.
        /// </summary>
        static string[] Titles(SeaServicesViewModel vm) => vm.SeaServices?.Select(s => s.Title).ToArray() ?? new string[0];
    }
}
