/*
 * Signs an applicant in through the app's first-run flow and exercises the home dashboard and the
 * job board: browsing, searching by rank, recommended jobs, applying, withdrawing, and the offline
 * alert. SignInAsApplicant returns a SignedIn holder with the started app, the main menu view
 * model and the home tab's view model. The other test classes reuse that holder and Until through
 * a static import. Tab view models are resolved from the container and given Prism's navigation
 * callbacks through Open, with parameters from Parameters shaped like those the main menu passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MelviRix.Common.CommonServices.Finder.Rank;
using MelviRix.Entities.Applicant.ApplicantJob;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.ViewModels;
using MelviRix.ViewModels.ApplicantViewModels.JobViewModels;
using MelviRix.ViewModels.ApplicantViewModels.MenusViewModels;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.ViewModels.AuthorizationViewModels.Login;
using MelviRix.ViewModels.PopUpViewModels;
using MelviRix.ViewModels.WalkthoughViewModels;
using MelviRix.Views.Applicant.Job;
using MelviRix.Views.Applicant.Menus;
using MelviRix.Views.Authorization;
using MelviRix.Views.Authorization.LoginViews;
using MelviRix.Views.PopUp;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The applicant's home and job board, from the app's own applicant sign-in.
    /// ApplicantMenu and JobTabMenu hold TabControl, whose licence check refuses, so their view
    /// models are resolved from the app's container and driven as their tabs would drive them.
    /// </summary>
    public class ApplicantJobsTests
    {
        /// <summary>
        /// Entered twice during sign-in, once as the new PIN and once to confirm it.
        /// </summary>
        internal const string ApplicantPin = "135790";

        /// <summary>The applicant signed in and on the main menu, with the home tab's view model.</summary>
        internal sealed class SignedIn
        {
            public StartedApp App;
            public ApplicantMainMenuViewModel Main;
            public ApplicantMenuViewModel Menu;

            /// <summary>
            /// Resolves from the started app's container, so the instance comes from that app's
            /// registrations.
            /// </summary>
            public T Resolve<T>() => (T)App.Container.Resolve(typeof(T));

            /// <summary>The identity the main menu hands to the pages it opens.</summary>
            public NavigationParameters Parameters(params (string Key, object Value)[] more)
            {
                // The caller's pairs go in first, and each identity default is added only when its
                // key is missing. So a caller can override any default: passing the navigation
                // mode as Back replaces the New default.
                var parameters = new NavigationParameters();
                foreach (var (key, value) in more)
                    parameters.Add(key, value);
                foreach (var (key, value) in new (string, object)[]
                {
                    ("SeafarerID", Menu.SeafarerNo), ("UserName", Menu.UserName), ("FirstName", Menu.FirstName),
                    ("LastName", Menu.LastName), ("DisplayedName", Menu.DisplayedName), ("CountryCode", Menu.CountryCode),
                    ("IsApplicant", true), ("DisplayID", Menu.DisplayID), ("ApplicantMainMenuTabIndex", 0),
                    (KnownNavigationParameters.NavigationMode, NavigationMode.New),
                })
                    if (!parameters.ContainsKey(key))
                        parameters.Add(key, value);
                return parameters;
            }

            /// <summary>Hands a view model its navigation as Prism would, for a page the licence keeps from being made.</summary>
            public T Open<T>(NavigationParameters parameters) where T : BaseViewModel
            {
                // Calls OnNavigatingTo and then OnNavigatedTo, the order Prism uses, so view
                // models that load in either callback receive the parameters.
                var vm = Resolve<T>();
                ((INavigatingAware)vm).OnNavigatingTo(parameters);
                ((INavigatedAware)vm).OnNavigatedTo(parameters);
                return vm;
            }
        }

        /// <summary>
        /// Shared poll used by all the applicant tests; the label names what was being waited for.
        /// </summary>
        internal static void Until(Func<bool> condition, string what = "condition") => StartedApp.Until(condition, what);

        /// <summary>
        /// Ana Cruz signs in on a fresh device: applicant login, a new PIN, her contact details
        /// confirmed, the activation notice and the release tour, then the applicant main menu.
        /// </summary>
        internal static SignedIn SignInAsApplicant()
        {
            // Each test starts a new app, so it goes through the first-run pages in order: privacy
            // statement, user type, login, PIN, contact details, activation notice, walkthrough.
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();
            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();
            app.WaitFor<LoginUserTypeOptions>();
            app.ViewModel<LoginUserTypeOptionsViewModel>().ApplicantCommand.Execute();
            app.WaitFor<Login>();
            var login = app.ViewModel<LoginViewModel>();
            login.Username = "ana.cruz@mail.example";
            login.Password = "Harbor#5501";
            login.btnLoginCommand.Execute();
            app.WaitFor<UserPin>();
            var pin = app.ViewModel<UserPinViewModel>();
            pin.Pin = ApplicantPin;
            pin.RePin = ApplicantPin;
            pin.PinSubmitCommand.Execute();
            app.WaitFor<UpdateAccount>();
            var account = app.ViewModel<UpdateAccountViewModel>();
            // The mobile number is only typed once the dial code has loaded, so the form's load
            // cannot replace it.
            Until(() => !account.IsBusy && account.Dialcode != null, "contact details loaded");
            account.MobileNumberLabel = "9209876543";
            account.SubmitCommand.Execute();
            app.WaitFor<AccountActivationInfo>();
            app.ViewModel<AccountActivationInfoViewModel>().SubmitCommand.Execute();
            // The walkthrough's steps are pages hosted inside the Walkthrough page, so the step is
            // recognised by its parent.
            var step = app.WaitFor(p => p.Parent is MelviRix.Views.Walkthrough.Walkthrough, "Walkthrough");
            // The home tab's view model, as the (refused) ApplicantMenu would have made it with the main menu.
            var menu = (ApplicantMenuViewModel)app.Container.Resolve(typeof(ApplicantMenuViewModel));
            ((WalkthroughViewModel)step.Parent.BindingContext).CloseCommand.Execute();
            var main = app.WaitFor<ApplicantMainMenu>();
            // The home tab view model has received the applicant once its UserName is set; the
            // dashboard data may still be loading.
            Until(() => menu.UserName != null, "home tab given the applicant");
            return new SignedIn { App = app, Main = (ApplicantMainMenuViewModel)main.BindingContext, Menu = menu };
        }

        [Fact]
        public void OpenApplicantHome()
        {
            var s = SignInAsApplicant();

            Assert.Equal("Ana Cruz", s.Main.DisplayName);
            // The dashboard is loaded once it has its six items and a total job count.
            Until(() => s.Menu.items != null && s.Menu.items.Count == 6 && !string.IsNullOrEmpty(s.Menu.TotalJobsCount), "dashboard");
            Assert.Equal("ana.cruz@mail.example", s.Menu.UserName);
            Assert.False(string.IsNullOrEmpty(s.Menu.ProfilePercentageValue));
            // The seeded applicant has at least one application, the one the applied-jobs tests
            // rely on.
            Assert.True(int.Parse(s.Menu.ApplicationsCount) >= 1);
        }

        JobTabMenuViewModel OpenJobs(SignedIn s, int tab)
        {
            // JobTabIndex chooses the tab to open: 0 is the job board, 1 recommended jobs and 2
            // the applicant's applications, as the tests below use them.
            var jobs = s.Open<JobTabMenuViewModel>(s.Parameters(("JobTabIndex", tab)));
            // Either the list or the no-record view ends the wait, so a tab without jobs still
            // loads.
            Until(() => !jobs.IsBusy && (jobs.IsRecordVisible || jobs.IsNoRecordVisible), "jobs loaded");
            return jobs;
        }

        [Fact]
        public void BrowseTheJobBoard()
        {
            var s = SignInAsApplicant();
            var jobs = OpenJobs(s, 0);

            Assert.True(jobs.AvailableJobs.Count >= 3);
            jobs.NavigateToJobBoardDetailCommand.Execute(jobs.AvailableJobs.First(j => j.Title == "Able Seaman - bulk carrier"));
            var detail = (JobDetailViewModel)s.App.WaitFor<JobDetail>().BindingContext;
            Until(() => detail.IsCrewNationalityVisible, "the job's nationalities");
            // The bullet, space and newline characters around each formatted country are trimmed
            // before comparing.
            Assert.Equal(new[] { "Philippines", "India" }, detail.formattedCountries.Select(c => c.Text.Trim('•', ' ', '\n')));
        }

        [Fact]
        public void ViewRecommendedJobsAndMyApplications()
        {
            var s = SignInAsApplicant();
            var jobs = OpenJobs(s, 1);
            Assert.NotNull(jobs.RecommendedJobs);

            jobs.TabIndex = 2;
            Until(() => !jobs.IsBusy && jobs.AppliedJobs.Count > 0, "applications");
            Assert.Contains(jobs.AppliedJobs, j => j.Title == "Ordinary Seaman - car carrier" && j.ApplicationStatus == "Application Sent");

            // Two recommended jobs of one rank narrow the rank list to that rank once.
            var job = new JobSummaryEntity { RankId = 4 };
            var narrowed = s.Resolve<IRankFinder>().GetAvailableListRankForRecommendedJobs(
                new RecommendedJobListBoardEntity { ListJobSummary = new List<JobSummaryEntity> { job, job } },
                new RanksEntity { Ranks = new List<RankEntity> { new RankEntity { RankId = 4, RankName = "Third Officer" } } });
            Assert.Single(narrowed.Ranks);
        }

        JobDetailViewModel OpenDetail(SignedIn s, Action<JobTabMenuViewModel> choose, int tab)
        {
            var jobs = OpenJobs(s, tab);
            choose(jobs);
            var page = s.App.WaitFor<JobDetail>();
            var detail = (JobDetailViewModel)page.BindingContext;
            // The detail is loaded once it is not busy and has its job.
            Until(() => !detail.IsBusy && detail.JobDetail != null, "job details");
            return detail;
        }

        [Fact]
        public void ViewJobDetails()
        {
            var s = SignInAsApplicant();
            // Picks the first job open to applications, so the apply button is expected.
            var detail = OpenDetail(s, j => j.NavigateToJobBoardDetailCommand.Execute(j.AvailableJobs.First(x => x.CanApply)), 0);

            Assert.False(string.IsNullOrEmpty(detail.JobDetail.Name));
            Assert.True(detail.IsApplyButtonVisible);
            Assert.NotNull(detail.ListOfJobRequiredDocuments);
        }

        [Fact]
        public void ApplyForAJob()
        {
            var s = SignInAsApplicant();
            var detail = OpenDetail(s, j => j.NavigateToJobBoardDetailCommand.Execute(j.AvailableJobs.First(x => x.CanApply)), 0);

            // The queued OK answers the apply confirmation.
            Prism.Services.PageDialogService.QueuedAnswers.Enqueue("OK");
            detail.ApplyCommand.Execute();
            Alerts.WaitFor("You have successfully sent an application");
            s.App.WaitFor(p => !(p is JobDetail), "back from the job");

            var jobs = OpenJobs(s, 2);
            // The new application is matched by the job's name against the application titles.
            Until(() => jobs.AppliedJobs.Any(a => a.Title == detail.JobDetail.Name), "the new application listed");
        }

        [Fact]
        public void WithdrawAJobApplication()
        {
            var s = SignInAsApplicant();
            // The application with ID 2 is the one withdrawn; once withdrawn it is still listed,
            // only with its new status.
            var detail = OpenDetail(s, j => j.NavigateToAppliedJobDetailCommand.Execute(j.AppliedJobs.First(a => a.ID == 2)), 2);
            Assert.True(detail.IsWithdrawButtonVisible);

            detail.WithdrawCommand.Execute();
            Alerts.WaitFor("You have withdrawn your application");
            s.App.WaitFor(p => !(p is JobDetail), "back from the application");

            var jobs = OpenJobs(s, 2);
            Assert.Equal("Cancelled", jobs.AppliedJobs.First(a => a.ID == 2).ApplicationStatus);
        }
    
        [Fact]
        public void SearchTheJobBoardByRank()
        {
            var s = SignInAsApplicant();
            var jobs = OpenJobs(s, 0);
            // The full count lets the search be shown to narrow the board without emptying it.
            var all = jobs.AvailableJobs.Count;
            // The deck cadet's rank is missing from the rank list, so that job shows no position.
            Assert.Contains(jobs.AvailableJobs, j => j.Title == "Deck Cadet - general cargo" && j.Position == null);

            jobs.SearchCommand.Execute();
            var search = (ApplicantSearchJobPopUpViewModel)s.App.WaitFor<ApplicantSearchJobPopUp>().BindingContext;
            search.ShowPopUpCommand.Execute("Rank");
            var ranks = (RankPopUpViewModel)s.App.WaitFor<RankPopUp>().BindingContext;
            Until(() => ranks.Ranks != null && ranks.Ranks.Count > 0, "ranks");
            // Picking a rank closes the rank pop-up and returns to the search pop-up.
            ranks.GetRankCommand.Execute(ranks.Ranks.First(r => r.RankName == "Third Officer"));
            s.App.WaitFor<ApplicantSearchJobPopUp>();
            Assert.Equal("Third Officer", search.SelectedRank.RankName);

            search.DoneCommand.Execute();
            // Done leaves the pop-ups for the applicant main menu.
            s.App.WaitFor<ApplicantMainMenu>();
            // What Done hands back reaches the board the (refused) JobTabMenu holds.
            jobs.OnNavigatedTo(s.Parameters(("SelectedRank", search.SelectedRank), ("IsFromSearchPopUp", true),
                (KnownNavigationParameters.NavigationMode, NavigationMode.Back)));
            // Every job left must name the chosen rank in its position.
            Assert.All(jobs.AvailableJobs, j => Assert.Contains("Third Officer", j.Position));
            // The result must be smaller than the full board but not empty, here between 1 and all
            // − 1.
            Assert.InRange(jobs.AvailableJobs.Count, 1, all - 1);
        }
    
        [Fact]
        public void JobBoardOfflineSaysSo()
        {
            var s = SignInAsApplicant();
            // Connectivity is a shared static setting, so it is switched back on in finally even
            // if an assertion fails.
            Plugin.Connectivity.CrossConnectivity.SetConnected(false);
            try
            {
                s.Open<JobTabMenuViewModel>(s.Parameters(("JobTabIndex", 0)));
                const string offline = "Something went wrong. Please check your connection and try again.";
                Alerts.WaitFor(offline);
                // The page goes back once: no tab loads after the alert to say it again.
                StartedApp.Idle(TimeSpan.FromSeconds(1));
                // Exactly one offline alert must have been shown after the idle second.
                Assert.Single(Alerts.Shown, m => m == offline);
            }
            finally
            {
                Plugin.Connectivity.CrossConnectivity.SetConnected(true);
            }
        }
    }
}
