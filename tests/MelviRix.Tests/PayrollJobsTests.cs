using System.Linq;
using MelviRix.Common.LocalStorage;
using MelviRix.CustomControls.CustomGrid;
using MelviRix.Models;
using MelviRix.ViewModels;
using MelviRix.ViewModels.AuthorizationViewModels;
using MelviRix.ViewModels.ChangePinPasswordViewModels;
using MelviRix.Views;
using MelviRix.Views.Authorization;
using MelviRix.Views.Authorization.LoginViews;
using MelviRix.Views.ChangePinPassword;
using MelviRix.Views.Menu;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// Jobs I1-I16, the payroll pages of a signed-in seafarer: the payroll menu, the PIN asked
    /// again, payslips, bank account, home allotment, social security, tax reports, remittance
    /// status, provident fund, the payroll inquiry and the PDF viewer.
    /// </summary>
    public class PayrollJobsTests
    {
        const string Pin = "246810";

        /// <summary>
        /// Maria signs in with her password on a device that holds her PIN, reaches the main menu
        /// and taps its Payroll tile.
        /// </summary>
        static StartedApp OpenPayroll()
        {
            var app = StartedApp.Start();
            app.WaitFor<PrivacyStatement>();
            ((IPinStorage)app.Container.Resolve(typeof(IPinStorage))).SaveUser("maria.santos@mail.example", "Maria", "Santos", Pin);
            app.ViewModel<PrivacyStatementViewModel>().AgreeCommand.Execute();
            app.WaitFor<LoginUserTypeOptions>();
            app.ViewModel<ViewModels.AuthorizationViewModels.Login.LoginUserTypeOptionsViewModel>().SeafarerCommand.Execute();
            app.WaitFor<Login>();
            var login = app.ViewModel<LoginViewModel>();
            login.Username = "maria.santos@mail.example";
            login.Password = "Anchor#2024";
            login.btnLoginCommand.Execute();
            var menu = app.WaitFor<MainMenu>();
            var tiles = StartedApp.VisualElements(menu).OfType<MenuGrid>().Single().ItemsSource.Cast<MenuItems>();
            var payroll = tiles.First(m => m.Page == "Payroll");
            payroll.NavigateCommand.Execute(payroll.Page);
            app.WaitFor<Payroll>();
            return app;
        }

        [Fact]
        public void OpenThePayrollMenu()
        {
            var app = OpenPayroll();

            var payroll = app.ViewModel<PayrollViewModel>();
            app.WaitFor(p => ((PayrollViewModel)p.BindingContext).PayrollList.Count == 6, "the full payroll list");
            Assert.Equal(new[] { 1, 3, 4, 5, 6, 7 }, payroll.PayrollList.Select(i => i.Id));
        }
    
        /// <summary>Taps the payroll menu's item with the given Id.</summary>
        static void Tap(StartedApp app, int id)
        {
            var payroll = app.ViewModel<PayrollViewModel>();
            app.WaitFor(p => payroll.PayrollList.Any(i => i.Id == id), "payroll item " + id);
            payroll.NavigateToSpecificPageCommand.Execute(payroll.PayrollList.First(i => i.Id == id));
        }

        /// <summary>Taps a payroll item behind the PIN and types Maria's PIN again.</summary>
        static void TapWithPin(StartedApp app, int id)
        {
            Tap(app, id);
            app.WaitFor<PINVerification>();
            var pin = app.ViewModel<PINVerificationViewModel>();
            pin.Pin = Pin;
            pin.PinSubmitCommand.Execute();
        }

        [Fact]
        public void ReEnterPinBeforePayslips()
        {
            var app = OpenPayroll();
            Tap(app, 1);
            app.WaitFor<PINVerification>();
            var pin = app.ViewModel<PINVerificationViewModel>();

            pin.Pin = "13579";
            Assert.False(pin.PinSubmitCommand.CanExecute());
            pin.Pin = "135791";
            pin.PinSubmitCommand.Execute();
            Assert.Equal("", pin.Pin);
            Assert.IsType<PINVerification>(app.CurrentPage);

            pin.Pin = Pin;
            pin.PinSubmitCommand.Execute();
            app.WaitFor<Views.Payroll.Payslip>();
        }

        [Fact]
        public void ViewPayslipsByYearAndOpenPayslipPdf()
        {
            var app = OpenPayroll();
            TapWithPin(app, 1);
            app.WaitFor<Views.Payroll.Payslip>();
            var payslip = app.ViewModel<PayslipViewModel>();
            app.WaitFor(p => payslip.PayslipMonths != null, "the payslip months");

            Assert.Equal("2026", payslip.PayslipYears[0]);
            payslip.SelectedYearIndex = payslip.PayslipYears.IndexOf("2025");
            Assert.Contains(payslip.PayslipMonths, m => m.PayslipFileId == 9001);
            payslip.NavigateToDetail.Execute(payslip.PayslipMonths.First(m => m.PayslipFileId == 9001));

            app.WaitFor<Views.Payroll.PDFViewer.PdfPage>();
            var pdf = app.ViewModel<PdfPageViewModel>();
            Assert.Contains("payslipfileid=9001", pdf.PDFURL, System.StringComparison.OrdinalIgnoreCase);
        }
    
        [Fact]
        public void ViewBankAccountDetails()
        {
            var app = OpenPayroll();
            TapWithPin(app, 3);
            app.WaitFor<Views.Payroll.BankAccountDetail>();
            var bank = app.ViewModel<BankAccountDetailViewModel>();

            app.WaitFor(p => bank.NoRecordVisible, "the bank account loaded");
            Assert.Equal("Seafarers Cooperative Bank", bank.BankAccountDetail.BankName);
            Assert.False(string.IsNullOrEmpty(bank.BankAccountDetail.AccountNumber));
        }

        [Fact]
        public void ChangeBankAccountNumber()
        {
            var app = OpenPayroll();
            TapWithPin(app, 3);
            app.WaitFor<Views.Payroll.BankAccountDetail>();
            app.ViewModel<BankAccountDetailViewModel>().NavigateToEditCommand.Execute();
            app.WaitFor<Views.Payroll.BankAccount.BankAccountEditView>();
            var edit = app.ViewModel<BankAccountEditViewViewModel>();
            app.WaitFor(p => edit.NoRecordVisible, "the bank account loaded");

            edit.AccountNumber = "12345";
            edit.SaveAddressCommand.Execute();
            Assert.IsType<Views.Payroll.BankAccount.BankAccountEditView>(app.CurrentPage);

            var number = System.DateTime.UtcNow.Ticks.ToString().Substring(0, 12);
            edit.AccountNumber = number;
            edit.SaveAddressCommand.Execute();

            app.WaitFor<Views.Payroll.BankAccountDetail>();
            var bank = app.ViewModel<BankAccountDetailViewModel>();
            app.WaitFor(p => bank.BankAccountDetail?.AccountNumber == number, "the new account number");
        }
    }
}
