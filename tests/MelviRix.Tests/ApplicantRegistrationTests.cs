/*
 * Walks the applicant sign-up wizard one page at a time, running each page's view-model commands
 * the way taps would. StartRegistration takes a fresh app from the privacy statement to a
 * nationality step with names and a nationality filled in. Both tests continue from there: one
 * shows that an already known applicant is turned back at that step, and the other finishes every
 * step through to the applicant main menu. Each step waits for its page through Shown before
 * touching its view model, because the commands navigate and the next view model is reached only
 * through the page now shown.
 */
using System;
using System.Linq;
using MelviRix.ViewModels;
using MelviRix.ViewModels.ApplicantViewModels.AccountCreationViewModels;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.ViewModels.AuthorizationViewModels.Login;
using MelviRix.ViewModels.PopUpViewModels;
using MelviRix.ViewModels.WalkthoughViewModels;
using MelviRix.Views.Applicant.AccountCreation;
using MelviRix.Views.Applicant.Menus;
using MelviRix.Views.Authorization;
using MelviRix.Views.Authorization.LoginViews;
using MelviRix.Views.PopUp;
using Xamarin.Forms;
using Xunit;
using static MelviRix.Tests.ApplicantJobsTests;

namespace MelviRix.Tests
{
    /// <summary>A new applicant registers through the wizard and reaches the applicant main menu.</summary>
    public class ApplicantRegistrationTests
    {
        /// <summary>
        /// Waits for the page of type TPage and casts its binding context; the cast throws if that
        /// page is bound to another type.
        /// </summary>
        static T Shown<TPage, T>(StartedApp app) where TPage : Page => (T)app.WaitFor<TPage>().BindingContext;

        /// <summary>The wizard from the applicant login to the nationality step, name and nationality given.</summary>
        static (StartedApp, ApplicantNationalityCreationViewModel) StartRegistration(string first, string last)
        {
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();
            // The privacy statement is agreed twice: once when the app starts and again after
            // choosing to register.
            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();
            Shown<LoginUserTypeOptions, LoginUserTypeOptionsViewModel>(app).ApplicantCommand.Execute();
            Shown<Login, LoginViewModel>(app).RegisterCommand.Execute();
            Shown<PrivacyStatement, PrivacyStatementViewModel>(app).AgreeCommand.Execute();
            Shown<ApplicantDisclaimerCreation, ApplicantDisclaimerCreationViewModel>(app).NextCommand.Execute();

            var name = Shown<ApplicantNameCreation, ApplicantNameCreationViewModel>(app);
            name.ApplicantFirstName = first;
            name.ApplicantLastName = last;
            // Checking that the name step accepts both names means a disabled command fails here,
            // rather than later as a next page that never appears.
            Assert.True(name.NextCommand.CanExecute());
            name.NextCommand.Execute();

            var nationality = Shown<ApplicantNationalityCreation, ApplicantNationalityCreationViewModel>(app);
            Until(() => nationality.Countries?.Countries?.Count > 0, "countries loaded");
            nationality.ChooseNationalityCommand.Execute();
            var countries = Shown<NationalityPopUp, NationalityPopUpViewModel>(app);
            Until(() => countries.GroupedNationalities != null && countries.GroupedNationalities.Count > 0, "countries");
            // The popup holds countries in groups, so they are flattened before the country is
            // picked by name.
            countries.GetNationalityCommand.Execute(countries.GroupedNationalities.SelectMany(g => g).First(c => c.CountryName == "Philippines"));
            // Waiting for the nationality page again makes sure the popup has closed before the
            // caller goes on.
            app.WaitFor<ApplicantNationalityCreation>();
            return (app, nationality);
        }

        [Fact]
        public void RegisteringSomeoneAlreadyRegisteredIsRefused()
        {
            var (app, nationality) = StartRegistration("Ana", "Cruz");
            nationality.BirthDatePicker = new DateTime(1996, 7, 21);
            Until(() => nationality.NextCommand.CanExecute(), "nationality and birth date given");
            // Counting alerts first lets the test find the one raised by this step, even if
            // earlier alerts are still listed.
            var shown = Alerts.Shown.Count;
            nationality.NextCommand.Execute();
            Until(() => Alerts.Shown.Count > shown, "the refusal");
            Assert.StartsWith("You may have created an account before.", Alerts.Shown[shown]);
            // A refused applicant stays on the nationality step.
            Assert.IsType<ApplicantNationalityCreation>(app.CurrentPage);
        }

        [Fact]
        public void RegisterAsNewApplicant()
        {
            var (app, nationality) = StartRegistration("Rosa", "Villanueva");
            var page = app.CurrentPage;
            // These three checks pin the step's empty state, which shows that Next becomes enabled
            // only because of the birth date set below.
            Assert.Equal("", page.FindByName<Label>("lblBirthDate").Text);
            Assert.Contains(StartedApp.VisualElements(page).OfType<Entry>(), e => e.Placeholder == "dd.mm.yyyy" && e.IsVisible);
            Assert.False(StartedApp.VisualElements(page).OfType<Button>().Single(b => b.Text == "Next").IsEnabled);
            nationality.BirthDatePicker = new DateTime(1998, 4, 17);
            Until(() => nationality.NextCommand.CanExecute(), "nationality and birth date given");
            nationality.NextCommand.Execute();

            var sex = Shown<ApplicantSexMaritalStatusCreation, ApplicantSexMaritalStatusCreationViewModel>(app);
            Until(() => sex.MaritalStatuses != null && sex.MaritalStatuses.Count > 0 && sex.Sexes != null && sex.Sexes.Count > 0, "sexes and marital statuses");
            sex.SelectedSex = sex.Sexes.First(x => x.Sex == "F");
            sex.SelectedMaritalStatus = sex.MaritalStatuses.First(m => m.MaritalStatusName == "Single");
            sex.NextCommand.Execute();

            var certificate = Shown<ApplicantHighestCertificate, ApplicantHighestCertificateViewModel>(app);
            Until(() => certificate.ListOfCertficates?.results != null, "certificates");
            certificate.ChooseHighestCertificateCommand.Execute();
            var titles = Shown<DocumentTitlePopUp, DocumentTitlePopUpViewModel>(app);
            titles.GetDocumentTitleCommand.Execute(titles.DocTitle.First());
            app.WaitFor<ApplicantHighestCertificate>();
            Until(() => certificate.NextCommand.CanExecute(), "a certificate chosen");
            certificate.NextCommand.Execute();

            var account = Shown<UpdateAccount, UpdateAccountViewModel>(app);
            Until(() => !account.IsBusy && !string.IsNullOrEmpty(account.Dialcode), "dial codes");
            account.MobileNumberLabel = "9175550188";
            account.EmailAddress = "rosa.villanueva@mail.example";
            account.SubmitCommand.Execute();

            var password = Shown<ApplicantPasswordCreation, ApplicantPasswordCreationViewModel>(app);
            password.Password1 = "Seaway#2027";
            password.Password2 = "Seaway#2027";
            password.NextCommand.Execute();

            var pin = Shown<UserPin, UserPinViewModel>(app);
            pin.Pin = "246813";
            pin.RePin = "246813";
            pin.PinSubmitCommand.Execute();

            var created = Shown<ApplicantCreatedInfo, ApplicantCreatedInfoViewModel>(app);
            Assert.Equal("Rosa", created.ApplicantCreatedContent.ApplicantFirstName);
            created.SubmitCommand.Execute();
            // The walkthrough is found through a child page whose Parent is the Walkthrough, and
            // it is closed through the parent's view model, not the child's.
            var step = app.WaitFor(p => p.Parent is MelviRix.Views.Walkthrough.Walkthrough, "Walkthrough");
            ((WalkthroughViewModel)step.Parent.BindingContext).CloseCommand.Execute();
            var main = app.WaitFor<ApplicantMainMenu>();
            // The menu's DisplayName joins the first and last names given at the name step with a
            // space.
            Assert.Equal("Rosa Villanueva", ((MelviRix.ViewModels.ApplicantViewModels.MenusViewModels.ApplicantMainMenuViewModel)main.BindingContext).DisplayName);
        }
    }
}
