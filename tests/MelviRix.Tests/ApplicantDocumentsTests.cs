/*
 * Exercises the applicant's documents against a server whose data persists between tests: listing
 * them on the menu's documents tab, opening one as a PDF page, uploading, editing and deleting,
 * and being logged out once the access token stops being accepted. Every test starts from
 * SignInAsApplicant and builds on a few helpers. ShowDocuments switches the menu view model to tab
 * 3 and flattens its groups. WaitForForm waits for the add/edit form to load its lists. Upload
 * drives the type and title pop-ups and a queued file pick before saving. OpenDocumentList reaches
 * its page through the main menu's navigation service. Confirmation dialogs are answered ahead of
 * time by queuing answers on the dialog service.
 */
using System.Linq;
using System.Text;
using MelviRix.Entities.Models.Documents;
using MelviRix.ViewModels.ApplicantDocumentViewModels;
using MelviRix.ViewModels.PopUpViewModels;
using MelviRix.Views.ApplicantDocument;
using MelviRix.Views.Applicant.Menus;
using MelviRix.Views.Payroll.PDFViewer;
using MelviRix.Views.PopUp;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Xunit;
using static MelviRix.Tests.ApplicantJobsTests;

namespace MelviRix.Tests
{
    /// <summary>
    /// The applicant's documents on the Documents tab of the (refused) ApplicantMenu,
    /// whose view model is driven as its tab would drive it; the pages it opens are the app's own.
    /// </summary>
    public class ApplicantDocumentsTests
    {
        /// <summary>
        /// Returns every document on the menu's documents tab as one flat array, so callers can
        /// search across all groups.
        /// </summary>
        static DocumentsAddModel[] ShowDocuments(SignedIn s)
        {
            // Setting TabIndex to 3 is what makes the menu view model load the documents tab.
            s.Menu.TabIndex = 3;
            // Both conditions are needed: IsBusy alone is also false before the load has started,
            // so GroupedDocuments must be non-null as well.
            Until(() => !s.Menu.IsBusy && s.Menu.GroupedDocuments != null, "documents");
            return s.Menu.GroupedDocuments.SelectMany(g => g).ToArray();
        }

        /// <summary>
        /// Waits until the add/edit form has loaded its institution list, the marker that its
        /// lookups are in place before any field is touched.
        /// </summary>
        static ApplicantDocumentAddViewModel WaitForForm(SignedIn s)
        {
            var form = (ApplicantDocumentAddViewModel)s.App.WaitFor<ApplicantDocumentAdd>().BindingContext;
            // The null-conditional keeps the poll from throwing while ListOfInstitution has not
            // been assigned yet.
            Until(() => !form.IsBusy && form.ListOfInstitution?.response != null, "the form's lists");
            return form;
        }

        /// <summary>Uploads a training certificate through the form, as the applicant fills it in.</summary>
        static void Upload(SignedIn s, string fileName)
        {
            // Opens a fresh add form from the menu; the form is then filled in the order its
            // pop-ups allow: type first, then a title of that type, then the file.
            s.Menu.NavigateToAddCommand.Execute();
            var form = WaitForForm(s);

            // The string argument selects which pop-up the form opens; "DocumentTypes" opens the
            // type picker and "Documents" the title picker.
            form.OpenPopUpCommand.Execute("DocumentTypes");
            var types = (DocumentTypesPopUpViewModel)s.App.WaitFor<DocumentTypesPopUp>().BindingContext;
            types.GetDocumentTypeCommand.Execute(types.DocType.First(t => t.DocumentType == "Training course"));
            s.App.WaitFor<ApplicantDocumentAdd>();
            // Choosing a type makes the form fetch that type's titles. Opening the title pop-up
            // before HasSelectedDocumentType is set and the load is finished would list nothing to
            // pick.
            Until(() => form.HasSelectedDocumentType && !form.IsBusy, "titles of the type");
            form.OpenPopUpCommand.Execute("Documents");
            var titles = (DocumentTitlePopUpViewModel)s.App.WaitFor<DocumentTitlePopUp>().BindingContext;
            titles.GetDocumentTitleCommand.Execute(titles.DocTitle.First());
            s.App.WaitFor<ApplicantDocumentAdd>();

            // Queues the next file pick so that SelectDocumentCommand receives this file, a
            // minimal PDF body, without any picker UI; each pick takes one queued entry.
            CrossFilePicker.Enqueue(new FileData(fileName, fileName, Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n")));
            form.SelectDocumentCommand.Execute();
            // The file counts as attached only when the form shows its name, which proves the pick
            // reached the form.
            Until(() => form.IsFileName && form.FileName == fileName, "the file attached");

            // A successful save leaves the form for the applicant main menu. Callers check the
            // saved alert and the reloaded list themselves.
            form.SaveDocumentCommand.Execute();
            s.App.WaitFor<ApplicantMainMenu>();
        }

        [Fact]
        public void ViewMyUploadedDocuments()
        {
            var s = SignInAsApplicant();

            // Relies on the passport already on the server for this applicant, the record the open
            // and edit tests also use.
            Assert.Contains(ShowDocuments(s), d => d.DocumentType == "Passport" && d.CountryName == "Philippines");
        }

        [Fact]
        public void OpenAnUploadedDocument()
        {
            var s = SignInAsApplicant();
            var passport = ShowDocuments(s).First(d => d.DocumentType == "Passport");

            // Opening a document shows it on the PDF page.
            s.Menu.NavigateToViewDocumentCommand.Execute(passport);

            s.App.WaitFor<PdfPage>();
        }

        /// <summary>The document list page, which no page of the app opens, reached through the main menu's navigation.</summary>
        static ApplicantDocumentListViewModel OpenDocumentList(SignedIn s)
        {
            // NavigationService is a non-public instance field declared on BaseViewModel, so it is
            // read by reflection from the main menu view model. The returned task is not awaited;
            // WaitFor polls for the page instead.
            var navigation = (Prism.Navigation.INavigationService)typeof(ViewModels.BaseViewModel)
                .GetField("NavigationService", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(s.Main);
            // Navigates by the registered page name, with the identity parameters the main menu
            // would pass, so the list view model loads the same applicant.
            navigation.NavigateAsync("ApplicantDocumentList", s.Parameters());
            var list = (ApplicantDocumentListViewModel)s.App.WaitFor<ApplicantDocumentList>().BindingContext;
            Until(() => list.GroupedDocuments != null, "documents");
            return list;
        }

        [Fact]
        public void OpenADocumentFromTheDocumentList()
        {
            var s = SignInAsApplicant();
            var list = OpenDocumentList(s);

            list.NavigateToViewDocumentCommand.Execute(list.GroupedDocuments.SelectMany(g => g).First(d => d.DocumentType == "Passport"));

            s.App.WaitFor<PdfPage>();
            // The idle second gives a late failure, such as a connection alert or a navigation
            // back, time to happen before the page and alerts are checked.
            StartedApp.Idle(System.TimeSpan.FromSeconds(1));
            Assert.IsType<PdfPage>(s.App.CurrentPage);
            Assert.DoesNotContain("Something went wrong. Please check your connection and try again.", Alerts.Shown);
        }

        [Fact]
        public void TapADocumentOnTheDocumentListWithAnExpiredSessionLogsOut()
        {
            var s = SignInAsApplicant();
            var list = OpenDocumentList(s);
            // Replaces the shared static access token, so the next server call this list makes is
            // rejected and must surface as the session-expired alert.
            MelviRix.APIService.Base.ApiServiceBase.AccessToken = "expired-token";

            list.NavigateToViewDocumentCommand.Execute(list.GroupedDocuments.SelectMany(g => g).First());

            Alerts.WaitFor("Your session has expired. Please log in again.");
            // Either sign-in page counts as logged out.
            s.App.WaitFor(p => p is MelviRix.Views.Authorization.RememberedUser || p is MelviRix.Views.Authorization.LoginViews.LoginUserTypeOptions, "logged out");
        }

        [Fact]
        public void DeleteTheLastDocumentFromTheDocumentList()
        {
            var s = SignInAsApplicant();
            var list = OpenDocumentList(s);
            var manager = s.Resolve<MelviRix.Managers.Document.IDocumentManager>();
            // Each document is fetched in full, file data included, before anything is deleted, so
            // the finally block has what it needs to save them again.
            var kept = list.GroupedDocuments.SelectMany(g => g).Select(d => StartedApp.Result(manager.GetApplicantDocument(d))).ToList();
            try
            {
                // Iterates over a snapshot, because the grouped collection can change while
                // documents are being deleted.
                foreach (var document in list.GroupedDocuments.SelectMany(g => g).ToList())
                {
                    // Every delete asks for confirmation, so one YES is queued per document. The
                    // IsBusy wait keeps the deletes one at a time.
                    Prism.Services.PageDialogService.QueuedAnswers.Enqueue("YES");
                    list.NavigateToDeleteDocumentCommand.Execute(document);
                    Until(() => !list.IsBusy, "the delete");
                }

                // Checks the page's ListView ItemsSource rather than the view model, so the list
                // the user sees must be empty after the last delete.
                Assert.Empty(((Xamarin.Forms.ListView)s.App.CurrentPage.FindByName("ApplicantDocumentListView")).ItemsSource.Cast<object>());
            }
            finally
            {
                // The other tests share the server: the applicant's documents are saved again.
                foreach (var d in kept)
                    StartedApp.Result(manager.SaveDocument(new DocumentsAddModel { DocumentTypeID = d.DocumentTypeId, DocumentID = d.DocumentId, DocumentCountryId = d.CountryId, Filename = d.Filename, FileData = d.FileData, ValidityDateFrom = d.ValidityDateFrom, ValidityDateTo = d.ValidityDateTo, IdentificationNumber = d.IdentificationNumber, InstitutionID = d.InstitutionID }));
            }
        }

        [Fact]
        public void UploadANewDocument()
        {
            var s = SignInAsApplicant();
            // The count before the upload is what the reloaded tab is compared against.
            var before = ShowDocuments(s).Length;

            Upload(s, "basic-safety.pdf");

            Assert.Contains("Your changes have been saved.", Alerts.Shown);
            // Back on the menu, the Documents tab loads again.
            Until(() => !s.Menu.IsBusy && s.Menu.GroupedDocuments.SelectMany(g => g).Count() == before + 1, "the new document listed");
            // The new entry must carry the type picked in Upload.
            Assert.Contains(s.Menu.GroupedDocuments.SelectMany(g => g), d => d.DocumentType == "Training course");
        }

        [Fact]
        public void EditAnUploadedDocument()
        {
            var s = SignInAsApplicant();
            var passport = ShowDocuments(s).First(d => d.DocumentType == "Passport");

            // The edit command opens the same form page used for adding, filled with the chosen
            // document.
            s.Menu.NavigateToEditDocumentCommand.Execute(passport);
            var form = WaitForForm(s);
            // The form fills the existing document in after it appears; the number is only changed
            // once type and file name are shown, so the edit is not overwritten by that load.
            Until(() => form.SelectedDisplayDocumentType == "Passport" && !string.IsNullOrEmpty(form.FileName), "the document filled in");
            form.IdentificationNumber = "P7730021C";
            form.SaveDocumentCommand.Execute();
            s.App.WaitFor<ApplicantMainMenu>();

            // Reopening from a freshly loaded tab shows the number came back from the server, not
            // just that it stayed in the form.
            s.Menu.NavigateToEditDocumentCommand.Execute(ShowDocuments(s).First(d => d.DocumentType == "Passport"));
            form = WaitForForm(s);
            Until(() => form.IdentificationNumber == "P7730021C", "the new number kept");
        }

        [Fact]
        public void DeleteAnUploadedDocument()
        {
            var s = SignInAsApplicant();
            // Deletes a document this test uploads itself, leaving the applicant's other documents
            // for the rest of the tests.
            Upload(s, "to-delete.pdf");
            var before = ShowDocuments(s);

            Prism.Services.PageDialogService.QueuedAnswers.Enqueue("YES");
            // The menu asks for confirmation before deleting; the queued YES answers it.
            s.Menu.DeleteDocumentCommand.Execute(before.First(d => d.DocumentType == "Training course"));

            Until(() => !s.Menu.IsBusy && s.Menu.GroupedDocuments.SelectMany(g => g).Count() == before.Length - 1, "one document fewer");
        }
    
        [Fact]
        public void UploadWithoutAFileIsRefused()
        {
            var s = SignInAsApplicant();
            // Follows Upload's steps but queues no file and never runs SelectDocumentCommand.
            s.Menu.NavigateToAddCommand.Execute();
            var form = WaitForForm(s);
            form.OpenPopUpCommand.Execute("DocumentTypes");
            var types = (DocumentTypesPopUpViewModel)s.App.WaitFor<DocumentTypesPopUp>().BindingContext;
            types.GetDocumentTypeCommand.Execute(types.DocType.First(t => t.DocumentType == "Training course"));
            Until(() => form.HasSelectedDocumentType && !form.IsBusy, "titles of the type");
            form.OpenPopUpCommand.Execute("Documents");
            var titles = (DocumentTitlePopUpViewModel)s.App.WaitFor<DocumentTitlePopUp>().BindingContext;
            titles.GetDocumentTitleCommand.Execute(titles.DocTitle.First());
            s.App.WaitFor<ApplicantDocumentAdd>();

            form.SaveDocumentCommand.Execute();

            // Saving with no file attached must raise this alert and leave the form open.
            Alerts.WaitFor("Kindly upload a document file");
            Assert.IsType<ApplicantDocumentAdd>(s.App.CurrentPage);
        }

        [Fact]
        public void ExpiredSessionOnDocumentsLogsOut()
        {
            var s = SignInAsApplicant();
            // The token is replaced before the documents tab is opened, so loading the tab is the
            // first call to be rejected.
            MelviRix.APIService.Base.ApiServiceBase.AccessToken = "expired-token";

            s.Menu.TabIndex = 3;

            Alerts.WaitFor("Your session has expired. Please log in again.");
            s.App.WaitFor(p => p is MelviRix.Views.Authorization.RememberedUser || p is MelviRix.Views.Authorization.LoginViews.LoginUserTypeOptions, "logged out");
        }
    }
}
