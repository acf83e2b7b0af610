/*
 * Tests every payroll page a signed-in seafarer reaches from the Payroll tile, driving each page
 * through its view model's commands and waiting on StartedApp for pages and loaded data.
 * OpenPayroll signs in and opens the tile. Tap picks a payroll item by Id once the list holds it,
 * and TapWithPin also gets past the PIN page that guards some items. The home allotment helpers
 * open the list, reopen it through the PIN page to get a freshly loaded view model, and open an
 * allottee's details, so tests can check added, edited or deleted allottees after a reload.
 * Offline tests turn connectivity off inside try/finally so it is always restored for the tests
 * that follow.
 */
using System.Linq;
using MelviRix.CustomControls.ButtonControl;
using MelviRix.ViewModels;
using MelviRix.ViewModels.ChangePinPasswordViewModels;
using MelviRix.ViewModels.PayrollViewModels.HomeAllotment;
using MelviRix.ViewModels.PayrollViewModels.RemittanceStatus;
using MelviRix.Views.Payroll.HomeAllotment;
using MelviRix.Views;
using MelviRix.Views.Authorization;
using MelviRix.Views.ChangePinPassword;
using MelviRix.Views.Menu;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The payroll pages of a signed-in seafarer: the payroll menu, the PIN asked
    /// again, payslips, bank account, home allotment, social security, tax reports, remittance
    /// status, provident fund, the payroll inquiry and the PDF viewer.
    /// </summary>
    public class PayrollJobsTests
    {
        /// <summary>Maria signs in and taps the main menu's Payroll tile.</summary>
        static StartedApp OpenPayroll()
        {
            var app = SeafarerSession.SignIn();
            // OpenTile waits for the Payroll page before returning.
            SeafarerSession.OpenTile<Payroll>(app, "Payroll");
            return app;
        }

        [Fact]
        public void OpenThePayrollMenu()
        {
            var app = OpenPayroll();

            var payroll = app.ViewModel<PayrollViewModel>();
            // The list may not be complete when the page first shows, so the test waits for six
            // items before checking them.
            app.WaitFor(p => ((PayrollViewModel)p.BindingContext).PayrollList.Count == 6, "the full payroll list");
            // The Ids are not contiguous, which is why items throughout this class are found by Id
            // rather than by position.
            Assert.Equal(new[] { 1, 3, 4, 5, 6, 7 }, payroll.PayrollList.Select(i => i.Id));
            Assert.Equal(new[] { "Payslips", "Bank Account", "Home Allotment", "Social Security Payments", "Tax Reports", "REMITTANCE STATUS" }, payroll.PayrollList.Select(i => i.Title));
        }

        /// <summary>Taps the payroll menu's item with the given Id.</summary>
        static void Tap(StartedApp app, int id)
        {
            var payroll = app.ViewModel<PayrollViewModel>();
            // Waits for the item to exist, since the list can still be loading when the page
            // appears.
            app.WaitFor(p => payroll.PayrollList.Any(i => i.Id == id), "payroll item " + id);
            payroll.NavigateToSpecificPageCommand.Execute(payroll.PayrollList.First(i => i.Id == id));
        }

        /// <summary>Taps a payroll item behind the PIN and types Maria's PIN again.</summary>
        static void TapWithPin(StartedApp app, int id)
        {
            // Items 1, 3 and 4 go through this helper; the other items open without the PIN.
            Tap(app, id);
            app.WaitFor<PINVerification>();
            var pin = app.ViewModel<PINVerificationViewModel>();
            pin.Pin = SignInJobsTests.SeafarerPin;
            pin.PinSubmitCommand.Execute();
        }

        [Fact]
        public void ReEnterPinBeforePayslips()
        {
            var app = OpenPayroll();
            Tap(app, 1);
            app.WaitFor<PINVerification>();
            var pin = app.ViewModel<PINVerificationViewModel>();

            // A five-digit PIN leaves the submit command disabled.
            pin.Pin = "13579";
            Assert.False(pin.PinSubmitCommand.CanExecute());
            pin.Pin = "135791";
            // A six-digit wrong PIN can be submitted; it is refused, the field is cleared and the
            // PIN page stays current.
            pin.PinSubmitCommand.Execute();
            app.WaitFor(p => pin.Pin == "", "the wrong PIN cleared");
            Assert.IsType<PINVerification>(app.CurrentPage);

            pin.Pin = SignInJobsTests.SeafarerPin;
            pin.PinSubmitCommand.Execute();
            app.WaitFor<Views.Payroll.Payslip>();
        }

        [Fact]
        public void PinPageOfflineGoesBackToPayroll()
        {
            var app = OpenPayroll();
            Plugin.Connectivity.CrossConnectivity.SetConnected(false);
            try
            {
                Tap(app, 1);
                app.WaitFor<PINVerification>();
                // Offline, the PIN page appears first and the app then returns to Payroll without
                // opening payslips.
                app.WaitFor<Payroll>();
            }
            finally
            {
                Plugin.Connectivity.CrossConnectivity.SetConnected(true);
            }
            Assert.DoesNotContain(app.ShownPages, p => p is Views.Payroll.Payslip);
        }

        [Fact]
        public void ViewPayslipsByYearAndOpenPayslipPdf()
        {
            var app = OpenPayroll();
            TapWithPin(app, 1);
            app.WaitFor<Views.Payroll.Payslip>();
            var payslip = app.ViewModel<PayslipViewModel>();
            // PayslipMonths being non-null marks the first year's months as loaded.
            app.WaitFor(p => payslip.PayslipMonths != null, "the payslip months");

            Assert.Equal("2026", payslip.PayslipYears[0]);
            // Changing SelectedYearIndex switches the months to that year, and the next assertion
            // reads them without a wait.
            payslip.SelectedYearIndex = payslip.PayslipYears.IndexOf("2025");
            Assert.Contains(payslip.PayslipMonths, m => m.PayslipFileId == 9001);
            payslip.NavigateToDetail.Execute(payslip.PayslipMonths.First(m => m.PayslipFileId == 9001));

            app.WaitFor<Views.Payroll.PDFViewer.PdfPage>();
            var pdf = app.ViewModel<PdfPageViewModel>();
            // The comparison ignores case, so only the key and value have to match, not their
            // casing.
            Assert.Contains("payslipfileid=9001", pdf.PDFURL, System.StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void ViewBankAccountDetails()
        {
            var app = OpenPayroll();
            TapWithPin(app, 3);
            app.WaitFor<Views.Payroll.BankAccountDetail>();
            var bank = app.ViewModel<BankAccountDetailViewModel>();

            // NoRecordVisible becoming true is the condition this test uses to know the details
            // have loaded.
            app.WaitFor(p => bank.NoRecordVisible, "the bank account loaded");
            Assert.Equal("Seafarers Cooperative Bank", bank.BankAccountDetail.BankName);
            Assert.False(string.IsNullOrEmpty(bank.BankAccountDetail.AccountNumber));

            bank.HelpCommand.Execute();
            app.WaitFor<Views.Help.HelpPopUp>();
            Assert.NotEmpty(app.ViewModel<HelpPopUpViewModel>().HelpList);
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

            // A five-digit account number is refused, and the edit page stays current.
            edit.AccountNumber = "12345";
            edit.SaveAddressCommand.Execute();
            Assert.IsType<Views.Payroll.BankAccount.BankAccountEditView>(app.CurrentPage);

            // Takes the first twelve digits of the clock's ticks so each run saves a new number;
            // for example, ticks 123456789012345678 give 123456789012.
            var number = System.DateTime.UtcNow.Ticks.ToString().Substring(0, 12);
            edit.AccountNumber = number;
            edit.SaveAddressCommand.Execute();

            app.WaitFor<Views.Payroll.BankAccountDetail>();
            var bank = app.ViewModel<BankAccountDetailViewModel>();
            // The null-conditional covers the detail page before it has reloaded the account.
            app.WaitFor(p => bank.BankAccountDetail?.AccountNumber == number, "the new account number");
        }

        /// <summary>Opens the home allotment list behind the PIN and waits for it to load.</summary>
        static HomeAllotmentViewModel OpenHomeAllotments(StartedApp app)
        {
            // Home allotment is item 4 and sits behind the PIN.
            TapWithPin(app, 4);
            app.WaitFor<HomeAllotmentView>();
            var list = app.ViewModel<HomeAllotmentViewModel>();
            // HomeAllotments stays null until the allottees have loaded; an empty list still
            // counts as loaded.
            app.WaitFor(p => list.HomeAllotments != null, "the allottees");
            return list;
        }

        /// <summary>Goes back from the list, through the PIN page it came through, and opens it again.</summary>
        static HomeAllotmentViewModel ReopenHomeAllotments(StartedApp app, HomeAllotmentViewModel list)
        {
            // Going back from the list lands on the PIN page the list was opened through.
            list.BackCommand.Execute();
            app.WaitFor<PINVerification>();
            var pin = app.ViewModel<PINVerificationViewModel>();
            pin.Pin = SignInJobsTests.SeafarerPin;
            pin.PinSubmitCommand.Execute();
            // A different BindingContext means a new list view model, so its allottees come from a
            // fresh load.
            app.WaitFor(p => p is HomeAllotmentView && p.BindingContext != list, "the allottees again");
            list = app.ViewModel<HomeAllotmentViewModel>();
            app.WaitFor(p => list.HomeAllotments != null, "the allottees");
            return list;
        }

        static HomeAllotmentDetailedViewModel OpenAllottee(StartedApp app, HomeAllotmentViewModel list, Models.HomeAllotment.HomeAllotmentModel row)
        {
            // The command takes the tapped row as its parameter.
            list.NavigateToHomeAllotmentDetailCommand.Execute(row);
            app.WaitFor<HomeAllotmentDetailedView>();
            var detail = app.ViewModel<HomeAllotmentDetailedViewModel>();
            // The details count as loaded once they are visible and the bank name is set.
            app.WaitFor(p => detail.HomeAllotmentDetailIsVisble && detail.Bank != null, "the allottee's details");
            return detail;
        }

        [Fact]
        public void ViewHomeAllotmentAllottees()
        {
            var app = OpenPayroll();

            var list = OpenHomeAllotments(app);

            // The test expects this allottee first in the seeded list.
            var carlos = list.HomeAllotments.First();
            Assert.Equal("Carlos Santos", carlos.Name);
            Assert.Equal("Husband", carlos.Relation);
            // Money begins with the currency code and a space.
            Assert.StartsWith("PHP ", carlos.Money);

            list.HelpCommand.Execute();
            app.WaitFor<Views.Help.HelpPopUp>();
            Assert.NotEmpty(app.ViewModel<HelpPopUpViewModel>().HelpList);
        }

        [Fact]
        public void ViewAllotteeDetailsAndCopyNumber()
        {
            var app = OpenPayroll();
            var list = OpenHomeAllotments(app);
            string AllotteeType()
            {
                // Reads the visible labels in tree order.
                var shown = StartedApp.VisualElements(app.CurrentPage).OfType<Xamarin.Forms.Label>().Where(l => l.IsVisible).Select(l => l.Text).ToList();
                // Returns the label that follows the Allottee Type caption. Without the caption,
                // IndexOf gives -1 and the first visible label is returned.
                return shown[shown.IndexOf("Allottee Type") + 1];
            }

            var maria = OpenAllottee(app, list, list.HomeAllotments.First(a => a.Name == "Maria Santos"));
            // This allottee shows Yes, and the one opened next shows No.
            Assert.Equal("Yes", AllotteeType());
            maria.BackCommand.Execute();
            app.WaitFor<HomeAllotmentView>();

            var detail = OpenAllottee(app, list, list.HomeAllotments.First(a => a.Name == "Carlos Santos"));

            Assert.Equal("No", AllotteeType());
            Assert.Equal("Manila Harbour Bank", detail.Bank);
            Assert.Equal("Philippines", detail.Country);
            Assert.Equal("+639175550101", detail.HomeAllotmentDetailedEntity.MobileNumber);
            // This allottee has no delete button, unlike the one DeleteHomeAllottee removes.
            Assert.False(detail.IsDeleteVisible);
            // The command parameter is the number to copy.
            detail.CopyPopUpMenuCommand.Execute(detail.HomeAllotmentDetailedEntity.MobileNumber);
            app.WaitFor<Views.PopUp.CopyMenuNumberPopUp>();
            app.ViewModel<ViewModels.PopUpViewModels.CopyMenuNumberPopUpViewModel>().CopyCommand.Execute();
            // Reads the Android clipboard to confirm that the copy command put the number there.
            var clipboard = (Android.Content.ClipboardManager)Xamarin.Forms.Forms.Context.GetSystemService(Android.Content.Context.ClipboardService);
            Assert.Equal("+639175550101", clipboard.PrimaryClip.GetItemAt(0).Text);
        }

        [Fact]
        public void AddHomeAllottee()
        {
            // Lucia has no allottee yet.
            var app = SeafarerSession.SignIn("lucia.mendoza@mail.example", "Hull#4455", "Lucia", "Mendoza");
            SeafarerSession.OpenTile<Payroll>(app, "Payroll");
            var list = OpenHomeAllotments(app);
            // This account starts with no allottees, so the footer offers a primary allottee.
            Assert.Empty(list.HomeAllotments);
            // Command.Execute(null) runs the add button's command the way a tap would.
            AddAllotteeButton(app, "Add Primary Allottee").Command.Execute(null);
            var page = app.WaitFor<HomeAllotmentAddView>();
            var add = app.ViewModel<HomeAllotmentAddViewModel>();
            // Waits until currencies, the form fields and the page's busy state are all ready
            // before filling anything in.
            app.WaitFor(p => add.Currencies != null && add.HomeAllotmentAddFields != null && !add.IsBusy, "the allottee form");

            // Her mother in Norway: the user picks from each picker she can tap, the landline's
            // code being the one it shows.
            void Choose(string picker, string item)
            {
                // The picker is found by its x:Name, and the assertion message names it if it is
                // disabled.
                var choice = (Xamarin.Forms.Picker)page.FindByName(picker);
                Assert.True(choice.IsEnabled, picker);
                // An item missing from the picker gives index -1, which leaves nothing selected.
                choice.SelectedIndex = choice.Items.IndexOf(item);
            }
            Choose("pickerRelationship", "Mother");
            // The landline dial code and the mobile dial code are separate pickers and may differ.
            Choose("pickerPhoneDialCode", "(+63 Philippines)");
            Choose("pickerMobilePhoneDialCode", "(+47 Norway)");
            Choose("pickerCountry", "Norway");
            add.HomeAllotmentAddFields.FirstName = "Elena";
            add.HomeAllotmentAddFields.MiddleName = "Ramos";
            add.HomeAllotmentAddFields.LastName = "Mendoza";
            add.HomeAllotmentAddFields.StreetAddress = "3 Kongens gate";
            add.HomeAllotmentAddFields.City = "Bergen";
            add.HomeAllotmentAddFields.ZipCode = "5015";
            // The mobile, account and amount entries are set directly on the view model, not
            // through the form fields object.
            add.entryMobilePhone = "41234567";
            add.entryAccountNo = "60112233";
            add.entryAmountBreakdown = "250";
            add.SaveCommand.Execute();
            app.WaitFor<HomeAllotmentView>();

            list = ReopenHomeAllotments(app, list);
            // Single asserts exactly one allottee with this name, relation and amount, the amount
            // shown in USD with two decimals, so 250 becomes 250.00.
            var mother = list.HomeAllotments.Single(a => a.Name == "Elena Mendoza" && a.Relation == "Mother" && a.Money == "USD 250.00");
            // The button is taken while the list is the current page; once a primary exists the
            // footer offers a secondary allottee.
            var addSecond = AddAllotteeButton(app, "Add Secondary Allottee");
            var detail = OpenAllottee(app, list, mother);
            Assert.Equal("Norway", detail.Country);
            detail.BackCommand.Execute();
            app.WaitFor<HomeAllotmentView>();

            addSecond.Command.Execute(null);
            page = app.WaitFor<HomeAllotmentAddView>();
            add = app.ViewModel<HomeAllotmentAddViewModel>();
            app.WaitFor(p => add.Currencies != null && add.HomeAllotmentAddFields != null && !add.IsBusy, "the allottee form");
            // Turning on the page's only Switch fills the form with the signed-in seafarer's own
            // details and disables the landline dial code picker.
            StartedApp.VisualElements(page).OfType<Xamarin.Forms.Switch>().Single().IsToggled = true;
            app.WaitFor(p => add.HomeAllotmentAddFields.FirstName == "Lucia" && !add.IsBusy, "Lucia's own details");
            Assert.Equal("Ramos", add.HomeAllotmentAddFields.MiddleName);
            Assert.Equal("7 Luna Street", add.HomeAllotmentAddFields.StreetAddress);
            Assert.False(((Xamarin.Forms.Picker)page.FindByName("pickerPhoneDialCode")).IsEnabled);
            add.entryAccountNo = "55512345";
            add.entryAmountBreakdown = "abc";
            // A non-numeric amount is refused, and the add page stays current.
            add.SaveCommand.Execute();
            Assert.Same(page, app.CurrentPage);

            // 175.5 is accepted and shows as 175.50 after the reload.
            add.entryAmountBreakdown = "175.5";
            add.SaveCommand.Execute();
            app.WaitFor<HomeAllotmentView>();

            list = ReopenHomeAllotments(app, list);
            // The self allottee is listed with relation Self.
            Assert.Contains(list.HomeAllotments, a => a.Name == "Lucia Mendoza" && a.Money == "USD 175.50" && a.Relation == "Self");
            // With a primary and a secondary allottee in place, the add button is hidden.
            Assert.False(list.AddAllotteeIsVisible);
        }

        /// <summary>The add button in the allottee list's footer, which must show (the list and its footer) with the label.</summary>
        static FloatingActionButton AddAllotteeButton(StartedApp app, string label)
        {
            // Single asserts that the page has exactly one ListView.
            var list = StartedApp.VisualElements(app.CurrentPage).OfType<Xamarin.Forms.ListView>().Single();
            var footer = (Xamarin.Forms.View)list.Footer;
            // The footer holds the button, so both the list and its footer must be visible.
            Assert.True(list.IsVisible && footer.IsVisible, "the list's footer with the add button");
            Assert.Contains(StartedApp.VisualElements(footer).OfType<Xamarin.Forms.Label>(), l => l.Text == label);
            return StartedApp.VisualElements(footer).OfType<FloatingActionButton>().Single();
        }

        [Fact]
        public void EditHomeAllottee()
        {
            var app = OpenPayroll();
            var list = OpenHomeAllotments(app);
            var detail = OpenAllottee(app, list, list.HomeAllotments.First(a => a.Name == "Carlos Santos"));
            detail.EditCommand.Execute();
            app.WaitFor<HomeAllotmentEditView>();
            var edit = app.ViewModel<HomeAllotmentEditViewModel>();
            // The edit form counts as loaded once the first name is filled and the page is no
            // longer busy.
            app.WaitFor(p => edit.HomeAllotmentAddFields?.FirstName == "Carlos" && !edit.IsBusy, "Carlos's details");

            // Adds the current second to 800, giving 800 to 859, so runs a minute apart usually
            // save a different amount; at second 42 it is 842.
            var amount = (800 + System.DateTime.UtcNow.Second).ToString();
            edit.entryAmountBreakdown = amount;
            edit.SaveCommand.Execute();

            app.WaitFor<HomeAllotmentDetailedView>();
            // The detail view model opened earlier is refreshed, and its amount is compared as a
            // double.
            app.WaitFor(p => detail.HomeAllotmentDetailedEntity.AmountBreakdown == double.Parse(amount), "the new amount");
        }

        [Fact]
        public void DeleteHomeAllottee()
        {
            var app = OpenPayroll();
            var list = OpenHomeAllotments(app);
            // The last row is the one deleted.
            var row = list.HomeAllotments.Last();
            // The row must not be the allottee that EditHomeAllottee and
            // ViewAllotteeDetailsAndCopyNumber rely on.
            Assert.NotEqual("Carlos Santos", row.Name);
            var detail = OpenAllottee(app, list, row);
            Assert.True(detail.IsDeleteVisible);

            // Queues the answer the confirmation dialog will receive, a text read from the message
            // helper by its key, so the delete goes ahead without a user.
            Prism.Services.PageDialogService.QueuedAnswers.Enqueue(((Helpers.IMessageHelper)app.Container.Resolve(typeof(Helpers.IMessageHelper))).GetMessage("HOME_ALLOTMENT_VIEW_ALERT_002"));
            detail.DeleteCommand.Execute();
            app.WaitFor<HomeAllotmentView>();

            list = ReopenHomeAllotments(app, list);
            // Rows are compared by ID after a fresh reload.
            Assert.DoesNotContain(list.HomeAllotments, a => a.ID == row.ID);
        }

        /// <summary>The rows the page's list shows.</summary>
        static System.Collections.Generic.List<object> ShownRows(Xamarin.Forms.Page page)
        {
            var list = StartedApp.VisualElements(page).OfType<Xamarin.Forms.ListView>().Single();
            // TemplatedItems yields one cell per shown row, and each cell's BindingContext is that
            // row's entity.
            return list.TemplatedItems.Select(cell => cell.BindingContext).ToList();
        }

        [Fact]
        public void ViewSocialSecurityPaymentsAndOpenReceiptPdf()
        {
            var app = OpenPayroll();
            Tap(app, 5);
            var page = app.WaitFor<Views.Payroll.SocialSecurityPayment.SocialSecurityPayment>();
            var ssp = app.ViewModel<SocialSecurityPaymentViewModel>();
            // lvSocialSecurityIsVisible becomes true once the payments have loaded.
            app.WaitFor(p => ssp.lvSocialSecurityIsVisible, "the payments");

            // The rows are cast to the entity type the list binds to.
            var rows = ShownRows(page).Cast<Entities.SocialSecurityPayment.SSPaymentEntity>().ToList();
            Assert.Contains(rows, r => r.SeafarerDocumentId == 8001 && r.VesselName == "MV Pacific Heron");
            ssp.NavigateToSSPPDF.Execute(rows.First(r => r.SeafarerDocumentId == 8001));

            app.WaitFor<Views.Payroll.PDFViewer.PdfPage>();
            Assert.Contains("sfdocid=8001", app.ViewModel<PdfPageViewModel>().PDFURL, System.StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void ViewTaxReportsAndOpenTaxReportPdf()
        {
            var app = OpenPayroll();
            Tap(app, 6);
            var page = app.WaitFor<Views.Payroll.TaxReport.TaxReport>();
            var tax = app.ViewModel<TaxReportViewModel>();
            // TPListVisibility turns true once the tax reports have loaded.
            app.WaitFor(p => tax.TPListVisibility, "the tax reports");

            var rows = ShownRows(page).Cast<Entities.TaxReport.TaxEntity>().ToList();
            Assert.Contains(rows, r => r.TaxReportId == 301 && r.Year == 2024);
            tax.NavigateToSSPPDF.Execute(rows.First(r => r.TaxReportId == 301));

            app.WaitFor<Views.Payroll.PDFViewer.PdfPage>();
            var pdf = app.ViewModel<PdfPageViewModel>();
            Assert.Contains("taxreportid=301", pdf.PDFURL, System.StringComparison.OrdinalIgnoreCase);

            // Back from the PDF must return to the same TaxReport view model, with its list still
            // filled.
            pdf.BackCommand.Execute();

            app.WaitFor<Views.Payroll.TaxReport.TaxReport>();
            Assert.Same(tax, app.CurrentPage.BindingContext);
            Assert.Contains(tax.TaxReportList, r => r.TaxReportId == 301);
        }

        [Fact]
        public void CheckRemittanceStatusOfPaymentType()
        {
            var app = OpenPayroll();
            Tap(app, 7);
            app.WaitFor<Views.RemittanceStatus.RemittanceStatus>();
            var remittance = app.ViewModel<RemittanceStatusViewModel>();
            // The first payment type is selected by default.
            Assert.Equal("CREW REIMBURSEMENT", remittance.SelectedRemittance);

            remittance.SelectedRemittanceIndex = remittance.RemittanceList.IndexOf("HOME ALLOTMENT");
            remittance.SubmitCommand.Execute();
            app.WaitFor(p => !string.IsNullOrEmpty(remittance.RemittanceResult), "the remittance status");
            // The expected text is built from the seeded day formatted as MM-dd-yyyy HH:mm:ss, and
            // the double space after "on" is part of the message.
            Assert.Equal("Selected payment record was Credited on  " + TestServer.SeedDay(2026, 12, 5).ToString("MM-dd-yyyy HH:mm:ss"), remittance.RemittanceResult);

            remittance.SelectedRemittanceIndex = remittance.RemittanceList.IndexOf("FINAL WAGE");
            remittance.SubmitCommand.Execute();
            // A payment type without a record shows this fixed text instead of a date.
            app.WaitFor(p => remittance.RemittanceResult == "No record available", "no record");
        }

        [Fact]
        public void ViewProvidentFundSummaryAndStatementOfAccount()
        {
            var app = OpenPayroll();
            // No page of the app opens the provident fund; it is reached through the payroll
            // page's navigation, with the identity keys the payroll page hands every page.
            var payroll = app.ViewModel<PayrollViewModel>();
            // Reflection reads the non-public NavigationService field that BaseViewModel gives the
            // payroll view model, so the test can navigate by page name.
            var navigation = (Prism.Navigation.INavigationService)typeof(BaseViewModel)
                .GetField("NavigationService", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(payroll);
            navigation.NavigateAsync("ProvidentFund", new Prism.Navigation.NavigationParameters { { "UserName", "maria.santos@mail.example" }, { "SeafarerID", payroll.UserID } });
            var page = app.WaitFor<Views.Payroll.ProvidentFund.ProvidentFund>();
            var fund = app.ViewModel<ProvidentFundViewModel>();
            // SOAVisible turns true once the statements of account have loaded.
            app.WaitFor(p => fund.SOAVisible, "the statements of account");

            Assert.Equal("YES", fund.IsPaid);
            var years = ShownRows(page).Cast<Entities.ProvidentFund.SOAYearEntity>().Select(y => y.Year).ToList();
            // The years are sorted first, so this checks which years are present and not the order
            // they are shown in.
            Assert.Equal(new[] { 2024, 2025, 2026 }, years.OrderBy(y => y));
            // A new entity is passed in place of a shown row; only Year and its title are set.
            fund.NavigateToSOAPDF.Execute(new Entities.ProvidentFund.SOAYearEntity { Year = 2025, SOAYearTitle = "2025" });

            app.WaitFor<Views.Payroll.PDFViewer.PdfPage>();
            Assert.Contains("year=2025", app.ViewModel<PdfPageViewModel>().PDFURL, System.StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void SendPayrollInquiry()
        {
            var app = OpenPayroll();

            app.ViewModel<PayrollViewModel>().NavigateToSendCreateMessageCommand.Execute();

            app.WaitFor<Views.Inbox.AddConversation>();
            var conversation = app.ViewModel<AddConversationViewModel>();
            // The inquiry form is prepared once its subject is set.
            app.WaitFor(p => conversation.Subject == "Payroll-related Inquiry", "the inquiry's subject");
            Assert.Contains(conversation.Recipients, r => r.FirstName == "Liza" && r.LastName == "Garcia");
            // Recipients must include the payroll contact but not the one named in this assertion.
            Assert.DoesNotContain(conversation.Recipients, r => r.FirstName == "Joel");
        }

        [Fact]
        public void PayrollInquiryOfflineStaysOnPayroll()
        {
            var app = OpenPayroll();
            var payroll = app.ViewModel<PayrollViewModel>();
            Plugin.Connectivity.CrossConnectivity.SetConnected(false);
            try
            {
                payroll.NavigateToSendCreateMessageCommand.Execute();
                // IsBusy going false marks the point where the offline message has been shown.
                app.WaitFor(p => !payroll.IsBusy, "the offline message");
            }
            finally
            {
                Plugin.Connectivity.CrossConnectivity.SetConnected(true);
            }
            // The app stays on Payroll and never opens the conversation page.
            Assert.IsType<Payroll>(app.CurrentPage);
            Assert.DoesNotContain(app.ShownPages, p => p is Views.Inbox.AddConversation);
        }

        [Fact]
        public void TaxReportOfAnotherSeafarerHasNoDocument()
        {
            var app = OpenPayroll();
            Tap(app, 6);
            var page = app.WaitFor<Views.Payroll.TaxReport.TaxReport>();
            var tax = app.ViewModel<TaxReportViewModel>();
            app.WaitFor(p => tax.TPListVisibility, "the tax reports");

            // Passes a report id that is not in the list, so the PDF request finds no document.
            tax.NavigateToSSPPDF.Execute(new Entities.TaxReport.TaxEntity { TaxReportId = 999, Title = "Not hers" });
            app.WaitFor(p => !tax.IsBusy, "the answer");

            // The TaxReport page stays current, and no PDF page is ever shown.
            Assert.Same(page, app.CurrentPage);
            Assert.DoesNotContain(app.ShownPages, p => p is Views.Payroll.PDFViewer.PdfPage);
        }

        [Fact]
        public void ExpiredSessionOnPayslipsSignsOut()
        {
            var app = OpenPayroll();
            Tap(app, 1);
            app.WaitFor<PINVerification>();
            var pin = app.ViewModel<PINVerificationViewModel>();
            // Replaces the static access token the API services share, so the calls made after the
            // PIN go out with this token; the test expects them to end in a sign-out to
            // RememberedUser.
            APIService.Base.ApiServiceBase.AccessToken = "expired-token";
            pin.Pin = SignInJobsTests.SeafarerPin;
            pin.PinSubmitCommand.Execute();

            app.WaitFor<RememberedUser>();
            // The payslip page is still shown before the sign-out.
            Assert.Contains(app.ShownPages, p => p is Views.Payroll.Payslip);
        }
    }
}
