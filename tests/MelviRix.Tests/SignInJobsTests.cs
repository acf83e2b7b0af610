using System;
using System.Linq;
using System.Threading;
using MelviRix.ViewModels;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.ViewModels.AuthorizationViewModels.Login;
using MelviRix.Views.Authorization;
using MelviRix.Views.Authorization.LoginViews;
using Prism.Services;
using Xunit;
using Xunit.Abstractions;

namespace MelviRix.Tests
{
    public class SignInJobsTests
    {
        readonly ITestOutputHelper output;
        public SignInJobsTests(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Explore()
        {
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();
            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();
            app.WaitFor<LoginUserTypeOptions>();
            app.ViewModel<LoginUserTypeOptionsViewModel>().SeafarerCommand.Execute();
            app.WaitFor<Login>();
            var login = app.ViewModel<LoginViewModel>();
            login.Username = "maria.santos@mail.example";
            login.Password = "Anchor#2024";
            login.btnLoginCommand.Execute();
            app.WaitFor<UserPin>();
            var pin = app.ViewModel<UserPinViewModel>();
            pin.Pin = "258147"; pin.RePin = "258147";
            pin.PinSubmitCommand.Execute();
            app.WaitFor<UpdateAccount>();
            var update = app.ViewModel<UpdateAccountViewModel>();
            for (int i = 0; i < 100 && update.IsBusy; i++) Thread.Sleep(20);
            output.WriteLine($"dial {update.Dialcode} mobile [{update.MobileNumberLabel}] email {update.EmailAddress} can {update.SubmitCommand.CanExecute()}");
            update.MobileNumberLabel = "9171234567";
            update.SubmitCommand.Execute();
            try {
            app.WaitFor<AccountActivationInfo>();
            var info = app.ViewModel<AccountActivationInfoViewModel>();
            output.WriteLine(info.MobileInfo + " / " + info.EmailInfo);
            info.SubmitCommand.Execute();
            var w = app.WaitFor(p => p.Parent is MelviRix.Views.Walkthrough.Walkthrough, "walkthrough");
            ((MelviRix.ViewModels.WalkthoughViewModels.WalkthroughViewModel)w.Parent.BindingContext).CloseCommand.Execute();
            app.WaitFor<MelviRix.Views.MainMenu>();
            var menu = app.CurrentPage;
            output.WriteLine(menu.BindingContext?.GetType().FullName);
            } catch (Exception e) { output.WriteLine(e.ToString()); }
            output.WriteLine(string.Join(" > ", app.ShownPages.Select(p => p.GetType().Name)));
        }
    }
}
