/*
 * Covers sign-in and account flows through the app's view models. These include the privacy
 * statement, choosing a user type, password login, lockout and offline refusal, PIN set-up and
 * unlock, account activation, one-time SMS codes, password recovery, account removal, logout and
 * session timeout. Each test starts the app with StartedApp, runs commands as taps would, and
 * waits for the page or alert that should follow. A test that restarts the app passes the first
 * run's DataFolder so the remembered user, PIN and settings carry over, while Start() alone begins
 * as a first start. The shared steps at the end are public for other test classes: SignIn,
 * OpenLogin, TapSideBar, Message, PinStorage and Sms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Helpers;
using MelviRix.Models;
using MelviRix.ViewModels;
using MelviRix.ViewModels.ApplicantViewModels.MenusViewModels;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.ViewModels.AuthorizationViewModels.Login;
using MelviRix.ViewModels.OTPViewModels;
using MelviRix.ViewModels.WalkthoughViewModels;
using MelviRix.Views;
using MelviRix.Views.Applicant.Menus;
using MelviRix.Views.Authorization;
using MelviRix.Views.Authorization.LoginViews;
using MelviRix.Views.OTP;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// Sign-in, PIN, activation, one-time codes and logout, driven through the
    /// pages' view models as the user taps, against the server stand-in.
    /// </summary>
    public class SignInJobsTests
    {
        /// <summary>
        /// These are the seeded seafarer's sign-in details. The PIN is the one every full sign-in
        /// sets up and the remembered-user tests type.
        /// </summary>
        public const string Seafarer = "maria.santos@mail.example";
        public const string SeafarerPassword = "Anchor#2024";
        public const string SeafarerPin = "258147";

        [Fact]
        public void AcceptPrivacyStatementOnFirstStart()
        {
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();

            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();

            app.WaitFor<LoginUserTypeOptions>();
            // Restarting on the same data folder must skip the statement, which shows that the
            // agreement was stored.
            var again = StartedApp.Start(app.DataFolder);
            again.WaitFor<LoginUserTypeOptions>();
            Assert.DoesNotContain(again.ShownPages, p => p is PrivacyStatement);
        }

        [Fact]
        public void ChooseUserType()
        {
            var app = StartedApp.Start();
            Agree(app);

            app.ViewModel<LoginUserTypeOptionsViewModel>().ApplicantCommand.Execute();
            var applicant = app.WaitFor<Login>();
            // Choosing applicant marks the login as an applicant's and changes its welcome text.
            Assert.True(app.ViewModel<LoginViewModel>().IsApplicant);
            Assert.Equal("Welcome Applicant!", app.ViewModel<LoginViewModel>().WelcomeText);

            app.ViewModel<LoginViewModel>().btnBackCommand.Execute();
            app.WaitFor<LoginUserTypeOptions>();
            app.ViewModel<LoginUserTypeOptionsViewModel>().SeafarerCommand.Execute();
            // The applicant's login page still matches `is Login`, so the wait asks for another
            // instance.
            app.WaitFor(p => p is Login && p != applicant, "the seafarer's login");
            Assert.False(app.ViewModel<LoginViewModel>().IsApplicant);
        }

        [Fact]
        public void LogInAsSeafarerWithPassword()
        {
            var app = StartedApp.Start();
            var login = OpenLogin(app);
            // The login command can't run while the user name and password are empty.
            Assert.False(login.btnLoginCommand.CanExecute());

            login.Username = Seafarer;
            login.Password = SeafarerPassword;
            login.btnLoginCommand.Execute();

            app.WaitFor<UserPin>();
            // A successful login stores the seafarer's ID in the settings; the same ID is entered
            // later in the one-time-code tests.
            Assert.Equal("100234", ((ISettings)app.Container.Resolve(typeof(ISettings))).GetValue("SeafarerID"));
        }

        [Fact]
        public void LoginRefusesWrongPasswordAndLocksAfterThreeTries()
        {
            var app = StartedApp.Start();
            var login = OpenLogin(app);
            for (var i = 1; i <= 3; i++)
            {
                login.Username = Seafarer;
                login.Password = "Wrong#" + i;
                login.btnLoginCommand.Execute();
                // Each wrong password shows one alert, so after try i the count must reach i.
                Alerts.WaitFor(i);
            }

            Assert.All(Alerts.Shown, a => Assert.Equal(Message(app, "MESSAGE_ERROR_001"), a));
            // After the third refusal the warning label shows, UserNotLock turns false and the
            // user name is cleared.
            Until(() => login.IsWarningLabelVisible);
            Assert.False(login.UserNotLock);
            Assert.Equal(string.Empty, login.Username);
        }

        [Fact]
        public void LoginTellsWhenOffline()
        {
            var app = StartedApp.Start();
            var login = OpenLogin(app);
            login.Username = Seafarer;
            login.Password = SeafarerPassword;
            // The app goes offline only for the submit, and the finally block restores
            // connectivity even if the wait fails.
            CrossConnectivity.SetConnected(false);
            try
            {
                login.btnLoginCommand.Execute();
                Alerts.WaitFor(1);
            }
            finally
            {
                CrossConnectivity.SetConnected(true);
            }

            Assert.Equal(Message(app, "MESSAGE_ERROR_010"), Alerts.Shown[0]);
            // The refused login leaves the login page current.
            Assert.IsType<Login>(app.CurrentPage);
        }

        [Fact]
        public void LogInAsApplicantWithPassword()
        {
            var app = StartedApp.Start();
            Agree(app);
            app.ViewModel<LoginUserTypeOptionsViewModel>().ApplicantCommand.Execute();
            app.WaitFor<Login>();
            var login = app.ViewModel<LoginViewModel>();
            login.Username = Seafarer;
            login.Password = SeafarerPassword;
            login.btnLoginCommand.Execute();
            Alerts.WaitFor(1);
            // The seafarer's credentials on the applicant login are refused with
            // MESSAGE_ERROR_022.
            Assert.Equal(Message(app, "MESSAGE_ERROR_022"), Alerts.Shown[0]);

            // The applicant's own account then signs in on the same page.
            SignInAsApplicant(app);

            // An applicant sign-in stores the applicant status as the string "True".
            Assert.Equal("True", PinStorage(app).RetrieveApplicantStatus());
        }

        [Fact]
        public void UnlockWithPinAsApplicant()
        {
            var first = ApplicantJobsTests.SignInAsApplicant().App;
            // The restart reuses the applicant's data folder, so the app opens on the remembered
            // user's PIN page.
            var app = StartedApp.Start(first.DataFolder);
            app.WaitFor<RememberedUser>();

            foreach (var digit in ApplicantJobsTests.ApplicantPin)
                Digit(app.ViewModel<RememberedUserViewModel>(), digit);

            app.WaitFor<ApplicantMainMenu>();
        }

        [Fact]
        public void LogOutAsApplicant()
        {
            var app = ApplicantJobsTests.SignInAsApplicant().App;

            // SIDE_BAR_ITEM_LABEL_002 is the logout entry.
            TapSideBar(app, Message(app, "SIDE_BAR_ITEM_LABEL_002"));

            app.WaitFor<RememberedUser>();
            // Logging out keeps the remembered user ID, so the next start asks only for the PIN.
            Assert.Equal("ana.cruz@mail.example", PinStorage(app).RetrieveUserID());
        }

        [Fact]
        public void SetUpPinAfterFirstLogin()
        {
            var app = StartedApp.Start();
            var pin = LogIn(app);

            // "123456" is refused with the minimum-standard message, and the field clears before
            // the next try.
            pin.Pin = "123456";
            pin.RePin = "123456";
            pin.PinSubmitCommand.Execute();
            Alerts.WaitFor(1);
            Assert.StartsWith("Your entered PIN doesn't meet the minimum standard.", Alerts.Shown[0]);
            Until(() => pin.Pin == string.Empty);

            pin.Pin = "140388";
            pin.RePin = "140388";
            pin.PinSubmitCommand.Execute();
            // A second PIN is also refused; the test checks only that a second alert appears and
            // the field clears.
            Alerts.WaitFor(2);
            Until(() => pin.Pin == string.Empty);

            // A PIN that doesn't match its repeat gives the USER_INPUT_LABEL_005 message.
            pin.Pin = SeafarerPin;
            pin.RePin = "258148";
            pin.PinSubmitCommand.Execute();
            Alerts.WaitFor(3);
            Assert.Equal(Message(app, "USER_INPUT_LABEL_005"), Alerts.Shown[2]);

            pin.Pin = SeafarerPin;
            pin.RePin = SeafarerPin;
            pin.PinSubmitCommand.Execute();
            // A matching PIN that is accepted moves on to the account update page.
            app.WaitFor<UpdateAccount>();
        }

        [Fact]
        public void ActivateAccount()
        {
            var app = StartedApp.Start();
            var login = OpenLogin(app);
            // This account logs in with its ID as user name, and the PIN page reports it as not
            // yet activated.
            login.Username = "100567";
            login.Password = "Welcome#100567";
            login.btnLoginCommand.Execute();
            app.WaitFor<UserPin>();
            var pin = app.ViewModel<UserPinViewModel>();
            Assert.False(pin.IsActivated);
            // A PIN equal to the account ID is refused with an alert, then another PIN is
            // accepted.
            pin.Pin = "100567";
            pin.RePin = "100567";
            pin.PinSubmitCommand.Execute();
            Alerts.WaitFor(1);
            Until(() => pin.Pin == string.Empty);
            pin.Pin = "369258";
            pin.RePin = "369258";
            pin.PinSubmitCommand.Execute();

            app.WaitFor<UpdateAccount>();
            var update = app.ViewModel<UpdateAccountViewModel>();
            // The page loads its data first, and its dial code starts as "+63".
            Until(() => !update.IsBusy);
            Assert.Equal("+63", update.Dialcode);
            update.EmailAddress = "ramon.villanueva@mail.example";
            update.MobileNumberLabel = "9181112233";
            update.SubmitCommand.Execute();

            app.WaitFor<AccountActivationInfo>();
            var info = app.ViewModel<AccountActivationInfoViewModel>();
            Until(() => info.MobileInfo != null);
            // MobileInfo joins the dial code without its plus sign and the number: "+63" and
            // "9181112233" give "639181112233".
            Assert.EndsWith("639181112233", info.MobileInfo);
            Assert.EndsWith("ramon.villanueva@mail.example", info.EmailInfo);
            // After activation the stored user ID is the new e-mail address.
            Assert.Equal("ramon.villanueva@mail.example", PinStorage(app).RetrieveUserID());
            info.SubmitCommand.Execute();
            WaitForWalkthrough(app).CloseCommand.Execute();
            // The offices want this user to confirm the contacts (the seed's MustUpdateContacts).
            app.WaitFor(p => p.GetType().Name == "ForceContactUserInfoUpdatePopUp", "the contacts update");

            // A new device logs in with the new e-mail, and the PIN page now reports the account
            // as activated.
            var again = StartedApp.Start();
            var relogin = OpenLogin(again);
            relogin.Username = "ramon.villanueva@mail.example";
            relogin.Password = "Welcome#100567";
            relogin.btnLoginCommand.Execute();
            again.WaitFor<UserPin>();
            Assert.True(again.ViewModel<UserPinViewModel>().IsActivated);
        }

        [Fact]
        public void UnlockWithPin()
        {
            var first = SignIn();
            var app = StartedApp.Start(first.DataFolder);
            app.WaitFor<RememberedUser>();
            var remembered = app.ViewModel<RememberedUserViewModel>();

            // Each character is sent through Digit as a key press. A wrong six-digit PIN gives
            // MESSAGE_ERROR_004 and empties UserPin.
            foreach (var digit in "999999")
                Digit(remembered, digit);
            Alerts.WaitFor(1);
            Assert.Equal(Message(app, "MESSAGE_ERROR_004"), Alerts.Shown[0]);
            Until(() => string.IsNullOrEmpty(remembered.UserPin));

            foreach (var digit in SeafarerPin)
                Digit(remembered, digit);
            app.WaitFor<MainMenu>();
            // The menu's display name joins the stored first and last names with a space.
            Assert.Equal("Maria Santos", app.ViewModel<MainMenuViewModel>().DisplayName);
        }

        [Fact]
        public void RemoveRememberedAccountFromPinPage()
        {
            var first = SignIn();
            var app = StartedApp.Start(first.DataFolder);
            app.WaitFor<RememberedUser>();

            // The answer is queued before the command, so the confirmation the removal asks for
            // gets the MENU_DETAIL_LABEL_003 text.
            Prism.Services.PageDialogService.QueuedAnswers.Enqueue(Message(app, "MENU_DETAIL_LABEL_003"));
            app.ViewModel<RememberedUserViewModel>().NotYouCommand.Execute();

            app.WaitFor<LoginUserTypeOptions>();
            Assert.Equal(Message(app, "MENU_DETAIL_LABEL_001"), Alerts.Shown.Last());
            // Removing the account clears the remembered user ID and goes back to the user-type
            // choice.
            Assert.True(string.IsNullOrEmpty(PinStorage(app).RetrieveUserID()));
        }

        [Fact]
        public void RemoveRememberedAccountFromSideBar()
        {
            var app = SignIn();

            Prism.Services.PageDialogService.QueuedAnswers.Enqueue(Message(app, "MENU_DETAIL_LABEL_003"));
            // SIDE_BAR_ITEM_LABEL_003 is the entry that removes the account.
            TapSideBar(app, Message(app, "SIDE_BAR_ITEM_LABEL_003"));

            app.WaitFor<LoginUserTypeOptions>();
            Assert.True(string.IsNullOrEmpty(PinStorage(app).RetrieveUserID()));
        }

        [Fact]
        public void ChatWithHelpBotFromLogin()
        {
            var app = StartedApp.Start();
            var login = OpenLogin(app);

            login.ShowBotCommand.Execute();
            // BotPage reads the page the bot viewer shows, and it must carry the help title.
            Assert.Contains("<title>Help</title>", HelpJobsTests.BotPage(app.WaitFor<BotViewer>()));

            // Leaving the bot asks for confirmation, and the queued "OK" answers it.
            Prism.Services.PageDialogService.QueuedAnswers.Enqueue("OK");
            app.ViewModel<BotViewerViewModel>().BackCommand.Execute();
            app.WaitFor<Login>();
        }

        [Fact]
        public void LogOut()
        {
            var app = SignIn();

            TapSideBar(app, Message(app, "SIDE_BAR_ITEM_LABEL_002"));

            app.WaitFor<RememberedUser>();
            Assert.Equal(Seafarer, PinStorage(app).RetrieveUserID());
        }

        [Fact]
        public void LogOutAutomaticallyOnSessionTimeout()
        {
            var app = SignIn();

            ((IPageTimeoutService)app.Container.Resolve(typeof(IPageTimeoutService))).TimeoutAction();

            app.WaitFor<RememberedUser>();
            Assert.Equal(Message(app, "MESSAGE_ERROR_013"), Alerts.Shown.Last());
        }

        [Fact]
        public void WatchTheWalkthrough()
        {
            var app = SignIn();

            TapSideBar(app, Message(app, "SIDE_BAR_ITEM_LABEL_005"));
            var walkthrough = WaitForWalkthrough(app);
            // SIDE_BAR_ITEM_LABEL_005 opens the walkthrough at tab 0, and moving next from there
            // returns to the main menu.
            Assert.Equal(0, walkthrough.TabIndex);

            walkthrough.MoveNextCommand.Execute();
            app.WaitFor<MainMenu>();
        }

        [Fact]
        public void ResetForgottenPinWithSmsCode()
        {
            var first = SignIn();
            var app = StartedApp.Start(first.DataFolder);
            app.WaitFor<RememberedUser>();
            app.ViewModel<RememberedUserViewModel>().ForgotPinCommand.Execute();

            app.WaitFor<SeafarerID_OTP>();
            var id = app.ViewModel<SeafarerID_OTPViewModel>();
            // An unknown seafarer ID is refused with SEAFARER_ID_INPUT_ERROR_001; the seeded ID
            // then goes on.
            id.SeafarerID = "100999";
            id.SubmitCommand.Execute();
            Alerts.WaitFor(1);
            Assert.Equal(Message(app, "SEAFARER_ID_INPUT_ERROR_001"), Alerts.Shown[0]);
            id.SeafarerID = "100234";
            id.SubmitCommand.Execute();

            var otp = ConfirmMobileAndEnterCode(app);
            otp.SubmitCommand.Execute();
            app.WaitFor<UserPin>();
            var pin = app.ViewModel<UserPinViewModel>();
            pin.Pin = "741852";
            pin.RePin = "741852";
            // After the code, a new PIN set on UserPin goes straight to the main menu and replaces
            // the stored PIN.
            pin.PinSubmitCommand.Execute();

            app.WaitFor<MainMenu>();
            Assert.Equal("741852", PinStorage(app).RetrievePIN());
        }

        [Fact]
        public void OneTimePasswordRefusesAWrongCode()
        {
            var app = StartedApp.Start();
            OpenLogin(app).RecoverAccountCommand.Execute();
            app.WaitFor<SeafarerID_OTP>();
            var id = app.ViewModel<SeafarerID_OTPViewModel>();
            id.SeafarerID = "100234";
            id.SubmitCommand.Execute();

            var otp = ConfirmMobileAndEnterCode(app);
            var code = otp.OneTimePassword;
            // The wrong code is chosen to differ from the real one: "000001" if the real code is
            // "000000", otherwise "000000".
            otp.OneTimePassword = code == "000000" ? "000001" : "000000";
            otp.SubmitCommand.Execute();

            Alerts.WaitFor(1);
            Assert.Equal(Message(app, "OTP_INPUT_ERROR_001"), Alerts.Shown[0]);
            // A wrong code shows OTP_INPUT_ERROR_001 and keeps the code page current.
            Assert.IsType<OneTimePassword>(app.CurrentPage);

            // The page as opened with RecoverAccount set to false: the right code goes on to the PIN.
            otp.OnNavigatedTo(new Prism.Navigation.NavigationParameters { { "RecoverAccount", false } });
            // The real code, kept from before, is accepted after the wrong one.
            otp.OneTimePassword = code;
            otp.SubmitCommand.Execute();
            app.WaitFor<UserPin>();
        }

        [Fact]
        public void RecoverPasswordWithSmsCode()
        {
            var app = StartedApp.Start();
            OpenLogin(app).RecoverAccountCommand.Execute();
            app.WaitFor<SeafarerID_OTP>();
            var id = app.ViewModel<SeafarerID_OTPViewModel>();
            // A third seeded account takes the recovered password.
            id.SeafarerID = "100890";
            id.SubmitCommand.Execute();
            ConfirmMobileAndEnterCode(app).SubmitCommand.Execute();

            app.WaitFor<RecoverPassword>();
            var recover = app.ViewModel<RecoverPasswordViewModel>();
            recover.Password1 = "Rudder#1";
            recover.Password2 = "Rudder#2";
            // Mismatched passwords give MESSAGE_ERROR_018 and clear Password1.
            recover.NextCommand.Execute();
            Alerts.WaitFor(1);
            Assert.Equal(Message(app, "MESSAGE_ERROR_018"), Alerts.Shown[0]);
            Until(() => recover.Password1 == string.Empty);
            // The password is "Rudder#" followed by six hex characters of a new Guid, for example
            // "Rudder#3f9a0c", so each run sets a different one.
            var password = "Rudder#" + Guid.NewGuid().ToString("N").Substring(0, 6);
            recover.Password1 = password;
            recover.Password2 = password;
            recover.NextCommand.Execute();
            app.WaitFor<UserPin>();

            // A new app logs in with the recovered password, which shows that the server stored
            // it.
            var again = StartedApp.Start();
            var login = OpenLogin(again);
            login.Username = "jonas.berg@mail.example";
            login.Password = password;
            login.btnLoginCommand.Execute();
            again.WaitFor<UserPin>();
        }

        [Fact]
        public void ResendOneTimePassword()
        {
            var app = StartedApp.Start();
            OpenLogin(app).RecoverAccountCommand.Execute();
            app.WaitFor<SeafarerID_OTP>();
            var id = app.ViewModel<SeafarerID_OTPViewModel>();
            id.SeafarerID = "100234";
            id.SubmitCommand.Execute();
            var otp = ConfirmMobileAndEnterCode(app);
            var expired = otp.OneTimePassword;
            // The count of codes sent so far lets the wait below see exactly one more.
            var sent = Sms.Codes.Count();

            // What the page shows when the code's three minutes have run out.
            otp.OneTimePassword = string.Empty;
            // With the code empty and the button captioned LANGUAGE_LABEL_006, submit resends the
            // code. The caption then starts with LANGUAGE_LABEL_004 again.
            otp.SubmitCommandName = Message(app, "LANGUAGE_LABEL_006");
            otp.SubmitCommand.Execute();
            Until(() => Sms.Codes.Count() == sent + 1 && otp.SubmitCommandName.StartsWith(Message(app, "LANGUAGE_LABEL_004")));

            otp.OneTimePassword = expired;
            otp.SubmitCommand.Execute();
            // The code from before the resend is refused with an alert.
            Alerts.WaitFor(1);
            // The newest code is accepted and, in the recovery flow, leads to RecoverPassword.
            otp.OneTimePassword = Sms.Codes.Last();
            otp.SubmitCommand.Execute();
            app.WaitFor<RecoverPassword>();
        }

        [Fact]
        public void PinUnlockRefusesATokenTheServerDoesNotKnow()
        {
            var first = SignIn();
            ((ISettings)first.Container.Resolve(typeof(ISettings))).SetValue("AccessToken", "a-token-the-server-never-gave");
            var app = StartedApp.Start(first.DataFolder);
            app.WaitFor<RememberedUser>();

            foreach (var digit in SeafarerPin)
                Digit(app.ViewModel<RememberedUserViewModel>(), digit);

            Alerts.WaitFor(1);
            // Even with the right PIN, the unknown token gives MESSAGE_ERROR_012, and the PIN page
            // stays current.
            Assert.Equal(Message(app, "MESSAGE_ERROR_012"), Alerts.Shown[0]);
            Assert.IsType<RememberedUser>(app.CurrentPage);
        }

        // --- steps shared by the jobs ---

        /// <summary>Signs the seafarer in on a new device and reaches the main menu.</summary>
        public static StartedApp SignIn(string user = Seafarer, string password = SeafarerPassword, string mobile = "9171234567")
        {
            var app = StartedApp.Start();
            var pin = LogIn(app, user, password);
            pin.Pin = SeafarerPin;
            pin.RePin = SeafarerPin;
            pin.PinSubmitCommand.Execute();
            app.WaitFor<UpdateAccount>();
            var update = app.ViewModel<UpdateAccountViewModel>();
            // The page loads its account data first; a set Dialcode shows it is ready to take the
            // mobile number.
            Until(() => !update.IsBusy && update.Dialcode != null);
            update.MobileNumberLabel = mobile;
            update.SubmitCommand.Execute();
            app.WaitFor<AccountActivationInfo>();
            var info = app.ViewModel<AccountActivationInfoViewModel>();
            // MobileInfo is filled once the activation page has loaded, and only then is its
            // submit run.
            Until(() => info.MobileInfo != null);
            info.SubmitCommand.Execute();
            CloseWalkthrough(app);
            return app;
        }

        /// <summary>From the applicant's login page on a new device, the walkthrough's video played and left, to the applicant main menu.</summary>
        static void SignInAsApplicant(StartedApp app)
        {
            app.WaitFor<Login>();
            var login = app.ViewModel<LoginViewModel>();
            login.Username = "ana.cruz@mail.example";
            login.Password = "Harbor#5501";
            login.btnLoginCommand.Execute();
            app.WaitFor<UserPin>();
            var pin = app.ViewModel<UserPinViewModel>();
            // This account is known to the server as a registered applicant, which the PIN page
            // reports.
            Assert.True(pin.IsApplicantRegistered);
            pin.Pin = ApplicantJobsTests.ApplicantPin;
            pin.RePin = ApplicantJobsTests.ApplicantPin;
            pin.PinSubmitCommand.Execute();
            app.WaitFor<UpdateAccount>();
            var update = app.ViewModel<UpdateAccountViewModel>();
            Until(() => !update.IsBusy && update.Dialcode != null);
            update.MobileNumberLabel = "9209876543";
            update.SubmitCommand.Execute();
            app.WaitFor<AccountActivationInfo>();
            var info = app.ViewModel<AccountActivationInfoViewModel>();
            Until(() => info.MobileInfo != null);
            info.SubmitCommand.Execute();
            // The video is played and left, then the walkthrough is closed to reach the applicant
            // menu.
            WaitForWalkthrough(app).PlayVideoCommand.Execute();
            ((WalkthroughVideoPlaybackNativeViewModel)app.WaitFor<Views.Walkthrough.WalkthroughVideoPlaybackNative>().BindingContext).BackCommand.Execute();
            WaitForWalkthrough(app).CloseCommand.Execute();
            Assert.Equal("Ana Cruz", ((ApplicantMainMenuViewModel)app.WaitFor<ApplicantMainMenu>().BindingContext).DisplayName);
        }

        static UserPinViewModel LogIn(StartedApp app, string user = Seafarer, string password = SeafarerPassword)
        {
            var login = OpenLogin(app);
            login.Username = user;
            login.Password = password;
            login.btnLoginCommand.Execute();
            app.WaitFor<UserPin>();
            // The returned view model is the PIN set-up page's, reached after the login.
            return app.ViewModel<UserPinViewModel>();
        }

        /// <summary>
        /// Confirms the registered mobile, then types the code the SMS brought (the server
        /// stand-in writes each SMS to its console).
        /// </summary>
        static OneTimePasswordViewModel ConfirmMobileAndEnterCode(StartedApp app)
        {
            app.WaitFor<RegisteredMobile>();
            var mobile = app.ViewModel<RegisteredMobileViewModel>();
            // The submit runs only once the page has loaded and its command is enabled.
            Until(() => !mobile.IsBusy && mobile.SubmitCommand.CanExecute());
            // The registered mobile is shown masked, starting with "***".
            Assert.StartsWith("***", mobile.MobileNumber);
            // Codes are counted before the submit, so only a code sent by this step satisfies the
            // wait.
            var sent = Sms.Codes.Count();
            mobile.SubmitCommand.Execute();
            app.WaitFor<OneTimePassword>();
            Until(() => Sms.Codes.Count() > sent);
            var otp = app.ViewModel<OneTimePasswordViewModel>();
            // The newest code in the console is the one just sent.
            otp.OneTimePassword = Sms.Codes.Last();
            return otp;
        }

        static void Agree(StartedApp app)
        {
            app.WaitFor<PrivacyStatement>();
            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();
            app.WaitFor<LoginUserTypeOptions>();
        }

        public static LoginViewModel OpenLogin(StartedApp app)
        {
            Agree(app);
            app.ViewModel<LoginUserTypeOptionsViewModel>().SeafarerCommand.Execute();
            app.WaitFor<Login>();
            // This step agrees to the privacy statement itself, so it needs an app at its first
            // start.
            return app.ViewModel<LoginViewModel>();
        }

        static WalkthroughViewModel WaitForWalkthrough(StartedApp app)
        {
            // The walkthrough is a parent page whose child steps are what appear, so the view
            // model comes from the parent's binding context.
            var step = app.WaitFor(p => p.Parent is Views.Walkthrough.Walkthrough, "Walkthrough");
            var walkthrough = (WalkthroughViewModel)step.Parent.BindingContext;
            // The page hands its moves to the view model when it appears.
            Until(() => walkthrough.TabCount > 0);
            return walkthrough;
        }

        static void CloseWalkthrough(StartedApp app)
        {
            // Closing the walkthrough returns to the seafarer's main menu, which the step waits
            // for.
            WaitForWalkthrough(app).CloseCommand.Execute();
            app.WaitFor<MainMenu>();
        }

        /// <summary>Taps the side bar's entry with that title, as the list's tap does.</summary>
        internal static void TapSideBar(StartedApp app, string title)
        {
            // Either the seafarer's or the applicant's main menu holds the side bar.
            var menu = app.WaitFor(p => p is MainMenu || p is ApplicantMainMenu, "a main menu");
            ListView list = null;
            // The side bar builds its list anew each time the menu hands it the user.
            Until(() => (list = StartedApp.VisualElements(menu).OfType<ListView>().FirstOrDefault(l => l.ItemsSource is List<ItemList> items && items.Any(i => i.Title == title))) != null);
            // The list found by the wait is tapped at the row whose title matches.
            list.NotifyRowTapped(((List<ItemList>)list.ItemsSource).FindIndex(i => i.Title == title), null);
        }

        static void Digit(RememberedUserViewModel remembered, char digit)
        {
            // The command is found by name, so the digit '5' reads btnNum_5Command. A character
            // with no such property makes GetValue throw on the null PropertyInfo.
            var command = (Prism.Commands.DelegateCommand)typeof(RememberedUserViewModel).GetProperty("btnNum_" + digit + "Command").GetValue(remembered);
            command.Execute();
        }

        /// <summary>
        /// The text for a key comes from the app's IMessageHelper, so assertions match whatever
        /// language the app has loaded.
        /// </summary>
        public static string Message(StartedApp app, string key) => ((IMessageHelper)app.Container.Resolve(typeof(IMessageHelper))).GetMessage(key);

        public static IPinStorage PinStorage(StartedApp app) => (IPinStorage)app.Container.Resolve(typeof(IPinStorage));

        /// <summary>The one-time codes the server stand-in has sent by SMS (its console), in order.</summary>
        public static class Sms
        {
            /// <summary>
            /// The tee goes in once, when Sms is first used. It wraps the console writer of that
            /// moment, so only output written after that is captured.
            /// </summary>
            static readonly Tee Console = Tee.Install();

            /// <summary>
            /// Each match of the phrase yields its six digits. ToList takes a snapshot of the
            /// buffer text as it is at the time of the call.
            /// </summary>
            public static IEnumerable<string> Codes => Regex.Matches(Console.Text, @"your one-time code is (\d{6})").Select(m => m.Groups[1].Value).ToList();

            sealed class Tee : TextWriter
            {
                readonly TextWriter inner;
                readonly System.Text.StringBuilder seen = new System.Text.StringBuilder();

                Tee(TextWriter inner) { this.inner = inner; }

                public static Tee Install()
                {
                    var tee = new Tee(System.Console.Out);
                    System.Console.SetOut(tee);
                    return tee;
                }

                /// <summary>
                /// The buffer is copied under the same lock the writes take, so a read never sees a
                /// half-appended string.
                /// </summary>
                public string Text { get { lock (seen) return seen.ToString(); } }

                public override System.Text.Encoding Encoding => inner.Encoding;

                public override void Write(char value)
                {
                    // Each write is recorded first, then passed on to the original writer, so the
                    // console still shows it.
                    lock (seen) seen.Append(value);
                    inner.Write(value);
                }

                public override void Write(string value)
                {
                    // Strings are recorded and passed on the same way as single characters.
                    lock (seen) seen.Append(value);
                    inner.Write(value);
                }
            }
        }

        /// <summary>
        /// This overload waits on the condition without a description.
        /// </summary>
        internal static void Until(Func<bool> condition) => StartedApp.Until(condition);
    }
}
