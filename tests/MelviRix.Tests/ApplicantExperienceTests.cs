/*
 * Exercises the applicant's sea service and onshore experience records: listing, viewing, adding,
 * editing and deleting them, paging through a longer onshore list, and the refusal of a bad date
 * range and of a save from a form that never loaded. Each test signs in fresh, then reaches a list
 * by setting the menu view model's TabIndex to 2 and running its navigate command with the
 * matching ExperiencePageList entry. The add, list, detail and edit helpers build on each other.
 * Tests that change or delete a record first add their own, so the existing records stay as the
 * other tests expect. Confirmations are answered through queued dialog answers.
 */
using System;
using System.Linq;
using MelviRix.Entities.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.Managers.Applicant.ApplicantExperience.ApplicantOnShoreExperience;
using MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels;
using MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantSeaServiceViewModels;
using MelviRix.Views.Applicant.Menus;
using MelviRix.Views.SeaService.ApplicantSeaServices;
using MelviRix.Views.SeaService.ApplicantSeaServices.OnShoreExperience;
using MelviRix.Views.SeaService.ApplicantSeaServices.SeaService;
using Xamarin.Forms;
using Xunit;
using static MelviRix.Tests.ApplicantJobsTests;

namespace MelviRix.Tests
{
    /// <summary>
    /// The applicant's experience, opened from the Experience tab of the (refused)
    /// ApplicantMenu, whose view model is driven as its tab would drive it.
    /// </summary>
    public class ApplicantExperienceTests
    {
        /// <summary>
        /// Waits for a page of type TPage and returns its binding context cast to the view model
        /// the test drives; the cast throws if the page is bound to anything else.
        /// </summary>
        static TViewModel Shown<TPage, TViewModel>(SignedIn s) where TPage : Page
            => (TViewModel)s.App.WaitFor<TPage>().BindingContext;

        static ApplicantSeaServiceViewModel OpenSeaServices(SignedIn s)
        {
            // The experience pages are only reached through the Experience tab's page list; each
            // entry's Page value names the page to open.
            s.Menu.TabIndex = 2;
            s.Menu.NavigateToPageCommand.Execute(s.Menu.ExperiencePageList.First(p => p.Page == "ApplicantSeaService"));
            var list = Shown<ApplicantSeaService, ApplicantSeaServiceViewModel>(s);
            // Loading has finished once either the list or the no-record view is shown, so an
            // applicant with no entries still passes this wait.
            Until(() => !list.IsBusy && list.ApplicantSeaServices != null && (list.IsListVisible || list.NoRecordIsVisible), "sea services");
            return list;
        }

        static ApplicantOnShoreExperienceViewModel OpenOnShore(SignedIn s)
        {
            s.Menu.TabIndex = 2;
            s.Menu.NavigateToPageCommand.Execute(s.Menu.ExperiencePageList.First(p => p.Page == "ApplicantOnShoreExperience"));
            var list = Shown<ApplicantOnShoreExperience, ApplicantOnShoreExperienceViewModel>(s);
            // Same wait as for sea services: an empty result must show the no-record view rather
            // than hang.
            Until(() => !list.IsBusy && list.ApplicantOnShoreExperiences != null && (list.IsListVisible || list.NoRecordIsVisible), "onshore experience");
            return list;
        }

        [Fact]
        public void ViewMySeaService()
        {
            var s = SignInAsApplicant();
            var list = OpenSeaServices(s);

            // Relies on a sea service entry already on the server for this applicant.
            Assert.Contains(list.ApplicantSeaServices, x => x.VesselName == "MV Davao Pearl");
        }

        /// <summary>
        /// Opens the list and then the first entry with the given vessel name; the name should be
        /// unique, or an older entry would be opened.
        /// </summary>
        static ApplicantSeaServiceDetailViewModel OpenSeaServiceDetail(SignedIn s, string vessel)
        {
            var list = OpenSeaServices(s);
            list.NavigateToDetailCommand.Execute(list.ApplicantSeaServices.First(x => x.VesselName == vessel));
            var detail = Shown<ApplicantSeaServiceDetail, ApplicantSeaServiceDetailViewModel>(s);
            // The detail counts as loaded only when its detail section is visible, not merely when
            // the busy flag is cleared.
            Until(() => !detail.IsBusy && detail.SeaServiceDetailIsVisible, "the sea service");
            return detail;
        }

        static void AddSeaService(SignedIn s, string vessel)
        {
            var list = OpenSeaServices(s);
            list.AddSeaServiceCommand.Execute();
            var form = Shown<AddApplicantSeaService, AddApplicantSeaServiceViewModel>(s);
            // Each lookup list arrives in a wrapper that stays null until its response is in,
            // hence the null-conditionals before picking from them.
            Until(() => !form.IsBusy && form.Ranks?.Ranks != null && form.Flags?.Flags != null && form.VesselTypesResult?.VesselTypes != null, "the form's lists");

            // What the rank, flag and vessel type pickers hand back, and what the applicant types.
            form.SelectedRank = form.Ranks.Ranks.First(r => r.RankName == "Ordinary Seaman");
            form.SelectedFlag = form.Flags.Flags.First(f => f.FlagState == "Panama");
            // The vessel type is a list, here every type whose code is BULK.
            form.SelectedVesselType = form.VesselTypesResult.VesselTypes.Where(v => v.VesselTypeCode == "BULK").ToList();
            form.VesselName = vessel;
            form.Company = "Mindanao Bulk Carriers";
            form.AgeBuilt = "2009";
            form.DWT = "28000";
            form.GRT = "17000";
            form.Kilowatt = "7000";
            // The dates go through the picker properties, the way the date pickers set them.
            form.ServiceFromPicker = new DateTime(2023, 2, 1);
            form.ServiceToPicker = new DateTime(2023, 9, 12);

            form.SaveCommand.Execute();
            // The saved alert comes before the form closes back to the sea service list.
            Alerts.WaitFor("Your changes have been saved.");
            s.App.WaitFor<ApplicantSeaService>();
        }

        [Fact]
        public void AddASeaServiceEntry()
        {
            var s = SignInAsApplicant();

            AddSeaService(s, "MV Cebu Star");

            var detail = OpenSeaServiceDetail(s, "MV Cebu Star");
            Assert.Equal("Mindanao Bulk Carriers", detail.ApplicantSeaServiceDetailModel.CompanyName);
            // Only the date parts are compared, so a time part added on the server's side does not
            // fail the check.
            Assert.Equal((new DateTime(2023, 2, 1), new DateTime(2023, 9, 12)), (detail.ApplicantSeaServiceDetailModel.ServiceFrom?.Date, detail.ApplicantSeaServiceDetailModel.ServiceTo?.Date));
        }

        [Fact]
        public void ViewASeaServiceEntry()
        {
            var s = SignInAsApplicant();

            var detail = OpenSeaServiceDetail(s, "MV Davao Pearl");

            Assert.Equal("Mindanao Bulk Carriers", detail.ApplicantSeaServiceDetailModel.CompanyName);
        }

        [Fact]
        public void EditASeaServiceEntry()
        {
            var s = SignInAsApplicant();
            AddSeaService(s, "MV Iloilo Dawn");
            var detail = OpenSeaServiceDetail(s, "MV Iloilo Dawn");

            detail.EditCommand.Execute();
            var form = Shown<EditApplicantSeaServiceDetail, EditApplicantSeaServiceDetailViewModel>(s);
            // The edit form loads the entry after it appears; it is changed only once the saved
            // company shows, so that load does not overwrite the edits.
            Until(() => !form.IsBusy && form.Company == "Mindanao Bulk Carriers", "the entry filled in");
            form.Company = "Iloilo Coastal Shipping";
            form.ServiceToPicker = new DateTime(2023, 11, 5);
            form.SaveCommand.Execute();

            s.App.WaitFor<ApplicantSeaServiceDetail>();
            // The detail view model is taken again from the page shown after the save, so the
            // check reads what that page is bound to.
            detail = (ApplicantSeaServiceDetailViewModel)s.App.CurrentPage.BindingContext;
            Until(() => detail.ApplicantSeaServiceDetailModel?.CompanyName == "Iloilo Coastal Shipping", "the new company shown");
            // From left untouched stays; To is the day picked.
            Assert.Equal((new DateTime(2023, 2, 1), new DateTime(2023, 11, 5)), (detail.ApplicantSeaServiceDetailModel.ServiceFrom?.Date, detail.ApplicantSeaServiceDetailModel.ServiceTo?.Date));
        }

        [Fact]
        public void DeleteASeaServiceEntry()
        {
            var s = SignInAsApplicant();
            AddSeaService(s, "MV Zamboanga Light");
            var detail = OpenSeaServiceDetail(s, "MV Zamboanga Light");

            Prism.Services.PageDialogService.QueuedAnswers.Enqueue("YES");
            detail.DeleteCommand.Execute();

            var list = Shown<ApplicantSeaService, ApplicantSeaServiceViewModel>(s);
            // The list must still hold other entries, so an empty list from a failed reload does
            // not pass as the deletion.
            Until(() => !list.IsBusy && list.ApplicantSeaServices.All(x => x.VesselName != "MV Zamboanga Light") && list.ApplicantSeaServices.Count > 0, "the entry gone");
        }

        [Fact]
        public void ViewMyOnShoreExperience()
        {
            var s = SignInAsApplicant();
            // The manager is resolved from the app's container to add entries straight to the
            // server, bypassing the form.
            var manager = (IApplicantOnShoreExperienceManager)s.App.Container.Resolve(typeof(IApplicantOnShoreExperienceManager));
            // Adds twelve entries whose dates rise with i: Storeman 1 runs from January 2006 and
            // Storeman 12 from January 2017. A StatusCode of 0 is what each add must return.
            foreach (var i in Enumerable.Range(1, 12))
                Assert.Equal(0, StartedApp.Result(manager.AddApplicantOnShoreExperience(new ApplicantModifyOnShoreExperienceEntity
                {
                    Position = "Storeman " + i, Company = "Cebu Drydock", OnShoreCategoryId = 1,
                    ServiceDateFrom = new DateTime(2005 + i, 1, 1), ServiceDateTo = new DateTime(2005 + i, 6, 1)
                })).StatusCode);
            var list = OpenOnShore(s);
            // Keeps loading pages until the command reports that there is nothing more to load,
            // waiting for each refresh to finish before asking again.
            while (list.LoadMoreCommand.CanExecute())
            {
                list.LoadMoreCommand.Execute();
                Until(() => !list.IsRefreshing, "more onshore experience");
            }

            // The applicant's earlier Rigger entry must still be in the list after paging.
            Assert.Contains(list.ApplicantOnShoreExperiences, x => x.Position == "Rigger" && x.Company == "Davao Ship Repair Yard");
            var view = StartedApp.VisualElements(s.App.CurrentPage).OfType<ListView>().Single();
            // The text is read from the labels inside the ListView, so the order checked is the
            // order shown on screen.
            var shown = StartedApp.VisualElements(view).OfType<Label>().Select(l => l.Text).ToList();
            // Expects Storeman 12 first down to Storeman 1, the reverse of the order added, which
            // matches newest service date first.
            Assert.Equal(Enumerable.Range(1, 12).Reverse().Select(i => "Storeman " + i), shown.Where(t => t?.StartsWith("Storeman ") == true));
            // Exactly one Rigger row: paging must not show an entry twice.
            Assert.Single(shown, "Rigger");
            Assert.True(view.IsVisible);
        }

        static void AddOnShore(SignedIn s, string position)
        {
            var list = OpenOnShore(s);
            list.AddOnShoreExperienceCommand.Execute();
            var form = Shown<AddApplicantOnShoreExperience, AddApplicantOnShoreExperienceViewModel>(s);
            // The form picks its placeholder category after it lists them.
            Until(() => !form.IsBusy && form.Categories != null && form.SelectedCategory != null, "categories");
            form.Position = position;
            form.Company = "Cebu Drydock";
            // Takes the first category that has an id.
            form.SelectedCategory = form.Categories.First(c => c.OnShoreCategoryId != null);
            form.ServiceFromPicker = new DateTime(2020, 3, 1);
            form.ServiceToPicker = new DateTime(2021, 6, 12);

            // A successful save returns to the onshore list.
            form.SaveCommand.Execute();
            s.App.WaitFor<ApplicantOnShoreExperience>();
        }

        static ApplicantOnShoreExperienceDetailViewModel OpenOnShoreDetail(SignedIn s, string position)
        {
            var list = OpenOnShore(s);
            list.NavigateToDetailCommand.Execute(list.ApplicantOnShoreExperiences.First(x => x.Position == position));
            var detail = Shown<ApplicantOnShoreExperienceDetail, ApplicantOnShoreExperienceDetailViewModel>(s);
            // The detail counts as loaded only when its section is visible.
            Until(() => !detail.IsBusy && detail.IsDetailVisible, "the onshore entry");
            return detail;
        }

        [Fact]
        public void AddOnShoreExperience()
        {
            var s = SignInAsApplicant();

            AddOnShore(s, "Welder");

            var saved = OpenOnShoreDetail(s, "Welder").OnShoreExperienceDetail.ApplicantOnShoreExperience;
            Assert.Equal("Cebu Drydock", saved.Company);
            // Only the date parts are compared, as for sea service.
            Assert.Equal((new DateTime(2020, 3, 1), new DateTime(2021, 6, 12)), (saved.ServiceDateFrom?.Date, saved.ServiceDateTo?.Date));
        }

        [Fact]
        public void ViewAnOnShoreExperienceEntry()
        {
            var s = SignInAsApplicant();

            var detail = OpenOnShoreDetail(s, "Rigger");

            Assert.Equal("Davao Ship Repair Yard", detail.OnShoreExperienceDetail.ApplicantOnShoreExperience.Company);
            // The category is only required to be shown.
            Assert.False(string.IsNullOrEmpty(detail.OnShoreCategory));
        }

        [Fact]
        public void EditOnShoreExperience()
        {
            var s = SignInAsApplicant();
            AddOnShore(s, "Fitter");
            var detail = OpenOnShoreDetail(s, "Fitter");

            detail.EditCommand.Execute();
            var form = Shown<EditApplicantOnShoreExperience, EditApplicantOnShoreExperienceViewModel>(s);
            // The edit form is changed only once it shows the saved company, so its own load
            // cannot overwrite the new values.
            Until(() => !form.IsBusy && form.Company == "Cebu Drydock", "the entry filled in");
            form.Company = "Batangas Shipyard";
            form.ServiceFromPicker = new DateTime(2020, 4, 7);
            form.SaveCommand.Execute();

            s.App.WaitFor<ApplicantOnShoreExperienceDetail>();
            detail = (ApplicantOnShoreExperienceDetailViewModel)s.App.CurrentPage.BindingContext;
            // Waits on the company the edit set, so the check reads the detail after it has
            // reloaded.
            Until(() => detail.OnShoreExperienceDetail?.ApplicantOnShoreExperience?.Company == "Batangas Shipyard", "the new company shown");
            // From is the day picked; To left untouched stays.
            var saved = detail.OnShoreExperienceDetail.ApplicantOnShoreExperience;
            Assert.Equal((new DateTime(2020, 4, 7), new DateTime(2021, 6, 12)), (saved.ServiceDateFrom?.Date, saved.ServiceDateTo?.Date));
        }

        [Fact]
        public void EditOnShoreExperienceNotLoadedSavesNothing()
        {
            var s = SignInAsApplicant();
            var detail = OpenOnShoreDetail(s, "Rigger");
            // Connectivity is a shared static setting, so it is switched back on in finally
            // whatever happens, or every later test would run offline.
            Plugin.Connectivity.CrossConnectivity.SetConnected(false);
            try
            {
                detail.EditCommand.Execute();
                // Offline alert, then "discard unsaved changes?" answered NO: the empty form stays.
                Alerts.WaitFor("Are you sure you want to discard unsaved changes?");
            }
            finally
            {
                Plugin.Connectivity.CrossConnectivity.SetConnected(true);
            }
            // The edit form is open even though nothing was loaded into it.
            var form = Shown<EditApplicantOnShoreExperience, EditApplicantOnShoreExperienceViewModel>(s);
            StartedApp.Idle(TimeSpan.FromMilliseconds(200));
            // After a short idle, the alert count is taken as the baseline for the save.
            var alerts = Alerts.Shown.Count;

            form.SaveCommand.Execute();
            StartedApp.Idle(TimeSpan.FromMilliseconds(500));

            // A save from a form that never loaded must neither leave the page nor raise any
            // alert.
            Assert.IsType<EditApplicantOnShoreExperience>(s.App.CurrentPage);
            Assert.Equal(alerts, Alerts.Shown.Count);
        }

        [Fact]
        public void DeleteOnShoreExperience()
        {
            var s = SignInAsApplicant();
            AddOnShore(s, "Painter");
            var detail = OpenOnShoreDetail(s, "Painter");

            Prism.Services.PageDialogService.QueuedAnswers.Enqueue("YES");
            // The queued YES answers the delete confirmation.
            detail.DeleteCommand.Execute();

            Alerts.WaitFor("Record is successfully deleted");
            var list = Shown<ApplicantOnShoreExperience, ApplicantOnShoreExperienceViewModel>(s);
            // The list must keep other entries, so an empty reload does not count as the deletion.
            Until(() => !list.IsBusy && list.ApplicantOnShoreExperiences.Count > 0 && list.ApplicantOnShoreExperiences.All(x => x.Position != "Painter"), "the entry gone");
        }
    
        [Fact]
        public void OnShoreServiceToBeforeServiceFromIsRefused()
        {
            var s = SignInAsApplicant();
            // Opens the add form straight from the freshly loaded onshore list.
            OpenOnShore(s).AddOnShoreExperienceCommand.Execute();
            var form = Shown<AddApplicantOnShoreExperience, AddApplicantOnShoreExperienceViewModel>(s);
            // Wait for the category load first, so the form's own setup cannot touch the dates
            // afterwards.
            Until(() => !form.IsBusy && form.Categories != null && form.SelectedCategory != null, "categories");
            form.ServiceFromPicker = new DateTime(2020, 3, 1);
            form.ServiceToPicker = new DateTime(2021, 6, 30);

            // A To date of 2019-01-01 before the From of 2020-03-01 must be refused.
            form.ServiceToPicker = new DateTime(2019, 1, 1);

            Alerts.WaitFor("'Service From' should be earlier than 'Service To'");
            // The refused date is not kept: ServiceTo stays at the last accepted value,
            // 2021-06-30.
            Assert.Equal(new DateTime(2021, 6, 30), form.ServiceTo);
        }
    }
}
