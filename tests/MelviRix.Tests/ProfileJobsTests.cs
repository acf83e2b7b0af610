/*
 * UI tests that drive the seafarer profile screens through their view models rather than through
 * taps on the screen. Each test signs in, opens a Personal Details entry or the side-bar item, and
 * waits for the page by its class name. It then executes commands on the bound view model and
 * polls until the loaded data or the next page shows up. The edit tests change a field to a fresh
 * random value and then check the value on the view model they came back to. Next-of-kin tests
 * that edit or delete first add their own entry through the resolved profile manager, so no test
 * changes a record that another test relies on.
 */
using System;
using System.Linq;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using MelviRix.Managers.UserProfile;
using MelviRix.Models;
using MelviRix.ViewModels.ProfileViewModels.NextOfKinViewModels;
using MelviRix.ViewModels.ProfileViewModels.BasicInformationViewModels;
using MelviRix.ViewModels.ProfileViewModels.ContactInformationViewModels;
using MelviRix.ViewModels;
using MelviRix.ViewModels.ChangeProfilePictureViewModels;
using MelviRix.Managers.CommonService;
using MelviRix.ViewModels.ProfileViewModels;
using MelviRix.ViewModels.ProfileViewModels.PersonalIDViewModels;
using Xamarin.Forms;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// The seafarer's profile: personal details, basic, contact and address
    /// information, next of kin, personal IDs and the profile picture.
    /// </summary>
    public class ProfileJobsTests
    {
        /// <summary>Waits for the page of the given class name and gives its view model.</summary>
        static TViewModel Wait<TViewModel>(StartedApp app, string page) where TViewModel : class
        {
            // WaitFor returns the first page that matches the class name, and its BindingContext
            // is cast straight to TViewModel. A page bound to some other type therefore throws
            // InvalidCastException here instead of letting the test go on with a null.
            return (TViewModel)app.WaitFor(p => p.GetType().Name == page, page).BindingContext;
        }

        /// <summary>Signs Maria in, opens Personal Details from the main menu and taps an entry.</summary>
        static StartedApp OpenPersonalDetail(string title, string page)
        {
            // The title must match a PDList entry exactly, because First throws when nothing
            // matches. The method only returns after the target page has appeared, so callers can
            // read app.ViewModel at once.
            var app = SeafarerSession.SignIn();
            MainMenuJobsTests.TapTile(app, "PersonalDetails");
            var details = Wait<PersonalDetailsViewModel>(app, "PersonalDetails");
            details.NavigateToSpecificPageCommand.Execute(details.PDList.First(i => i.Title == title));
            app.WaitFor(p => p.GetType().Name == page, page);
            return app;
        }

        [Fact]
        public void OpenPersonalDetailsMenu()
        {
            var app = OpenPersonalDetail("PERSONAL ID", "Personal_IDListView");

            // By now the Personal ID list is the current page, so the menu is found again as the
            // last shown PersonalDetails page. The assertion also fixes the order of the entries,
            // which later tests depend on when they use PDList[3] for next of kin.
            var details = (PersonalDetailsViewModel)app.ShownPages.Last(p => p.GetType().Name == "PersonalDetails").BindingContext;
            Assert.Equal(new[] { "BASIC INFORMATION", "CONTACT INFORMATION", "ADDRESS INFORMATION", "NEXT OF KIN", "PERSONAL ID" },
                details.PDList.Select(i => i.Title));
        }

        [Fact]
        public void ViewBasicInformation()
        {
            var app = OpenPersonalDetail("BASIC INFORMATION", "BasicInformation");
            var basic = app.ViewModel<BasicInformationViewModel>();

            // The null-conditional lets the wait go on while GeneralInfo is still unloaded.
            // BirthPlace is used as the sign that loading has finished before any field is
            // asserted.
            app.WaitFor(p => basic.GeneralInfo?.BirthPlace != null, "the basic information");
            Assert.Equal("Maria", basic.GeneralInfo.FirstName);
            Assert.Equal("Santos", basic.GeneralInfo.LastName);
            Assert.StartsWith("Iloilo City", basic.GeneralInfo.BirthPlace);
        }

        [Fact]
        public void ViewContactInformation()
        {
            var app = OpenPersonalDetail("CONTACT INFORMATION", "ContactInformation");
            var contact = app.ViewModel<ContactInformationViewModel>();

            app.WaitFor(p => contact.ContactInfo?.Email1 != null, "the contact information");
            Assert.Equal("maria.santos@mail.example", contact.ContactInfo.Email1);
            Assert.Equal("+639171234567", contact.ContactInfo.MobilePhone1);
            // Executing the copy command with the shown mobile number must open the copy pop-up,
            // which the next wait checks by page class name.
            contact.CopyPopUpMenuCommand.Execute(contact.ContactInfo.MobilePhone1);
            app.WaitFor(p => p.GetType().Name == "CopyMenuNumberPopUp", "the copy menu");
        }

        [Fact]
        public void ViewAddressInformation()
        {
            var app = OpenPersonalDetail("ADDRESS INFORMATION", "AddressInformation");
            var address = app.ViewModel<AddressInformationViewModel>();

            // The street address and the closest airport are waited for together, so both must be
            // present before the assertions run.
            app.WaitFor(p => address.AddressInformationEntity?.StreetAddress != null && !string.IsNullOrEmpty(address.ClosestAirport), "the address");
            Assert.Equal("12 Mabini Street", address.AddressInformationEntity.StreetAddress);
            Assert.False(string.IsNullOrEmpty(address.ClosestAirport));
        }

        [Fact]
        public void ViewNextOfKinList()
        {
            var app = OpenPersonalDetail("NEXT OF KIN", "NextOfKin");
            var list = app.ViewModel<NextOfKinViewModel>();

            app.WaitFor(p => list.NextOfKins?.Count > 0, "the next of kin");
            Assert.Contains(list.NextOfKins, k => k.Name.Contains("Carlos"));
            Assert.True(list.IsSortButtonVisible);
        }

        [Fact]
        public void ViewNextOfKinDetails()
        {
            var app = OpenPersonalDetail("NEXT OF KIN", "NextOfKin");
            var list = app.ViewModel<NextOfKinViewModel>();
            app.WaitFor(p => list.NextOfKins?.Count > 0, "the next of kin");

            list.NavigateToNextOfKinDetailedViewCommand.Execute(list.NextOfKins.First(k => k.Name.Contains("Carlos")));
            var detail = Wait<NextOfKinDetailedViewViewModel>(app, "NextOfKinDetailedView");
            // The formatted birth date is used as the marker that the detail view has loaded.
            app.WaitFor(p => detail.formattedBirthDate != null, "the details");
            Assert.Equal("Carlos", detail.FirstName);
            Assert.Equal("12 Mabini Street", detail.StreetAddress);
        }

        [Fact]
        public void ViewPersonalIds()
        {
            var app = OpenPersonalDetail("PERSONAL ID", "Personal_IDListView");
            var ids = app.ViewModel<Personal_IDListViewModel>();

            app.WaitFor(p => ids.PersonalIDs?.Count > 0, "the personal IDs");
            // One entry must match the number and also have a non-empty title and country, so the
            // list has resolved those names and is not showing only raw fields.
            Assert.Contains(ids.PersonalIDs, i => i.IDNumber == "34-1234567-8" && !string.IsNullOrEmpty(i.IDTitle) && !string.IsNullOrEmpty(i.Country));
        }

        [Fact]
        public void EditPersonalId()
        {
            var app = OpenPersonalDetail("PERSONAL ID", "Personal_IDListView");
            var ids = app.ViewModel<Personal_IDListViewModel>();
            app.WaitFor(p => ids.PersonalIDs?.Count > 1, "the personal IDs");
            // Random.Next has an exclusive upper bound and returns 100 to 998. For example, 537
            // gives "123-456-537-000", which is likely to differ from the stored number, so the
            // final wait can tell a real save from stale data.
            var number = "123-456-" + new Random().Next(100, 999) + "-000";

            ids.NavigateToPersonalIDDetailedViewCommand.Execute(ids.PersonalIDs.First(i => i.ID == 2));
            var detail = Wait<Personal_IDDetailedViewModel>(app, "Personal_IDDetailedView");
            // The wait also requires IsBusy to be false, so the country and type labels have been
            // filled in before they are checked.
            app.WaitFor(p => detail.PersonalID?.IDNumber != null && !detail.IsBusy, "the personal ID");
            ShowsCountryAndType(app.CurrentPage);
            detail.NavigateToEditCommand.Execute();
            var edit = Wait<Personal_IDEditViewModel>(app, "Personal_IDEditView");
            // Opening the edit form must carry over the same ID number that the detail view
            // showed.
            app.WaitFor(p => edit.PersonalID?.IDNumber == detail.PersonalID.IDNumber && !edit.IsBusy, "the edit form");
            ShowsCountryAndType(app.CurrentPage);
            // The alert count is recorded before the failing save, so Alerts.WaitFor(alerts + 1)
            // waits for exactly the one new alert.
            var alerts = Alerts.Shown.Count;
            edit.PersonalID.IDNumber = string.Empty;
            edit.SaveAddressCommand.Execute();
            Alerts.WaitFor(alerts + 1);
            Assert.Equal("Information not saved. Try again later.", Alerts.Shown.Last());
            // After the refused save, the same edit view model must still be current, which shows
            // that no navigation happened.
            Assert.Same(edit, app.ViewModel<Personal_IDEditViewModel>());
            edit.PersonalID.IDNumber = number;
            edit.SaveAddressCommand.Execute();

            // Assert.Same shows that a successful save goes back to the existing detail view model
            // and does not create a new one. That view model must then reload and show the new
            // number.
            Assert.Same(detail, Wait<Personal_IDDetailedViewModel>(app, "Personal_IDDetailedView"));
            app.WaitFor(p => detail.PersonalID?.IDNumber == number && !detail.IsBusy, "the saved number");
            ShowsCountryAndType(app.CurrentPage);
        }

        /// <summary>The ID's page shows its country and type (ID 2: Maria's tax number, issued in the Philippines).</summary>
        static void ShowsCountryAndType(Page page)
        {
            // Only visible labels count, so a label that is hidden but still holds the text cannot
            // satisfy the assertion.
            var shown = StartedApp.VisualElements(page).OfType<Label>().Where(l => l.IsVisible).Select(l => l.Text).ToList();
            Assert.Contains("Philippines", shown);
            Assert.Contains("Tax identification number", shown);
        }
    
        /// <summary>
        /// Adds a next of kin of Maria's for one test alone (through the app's manager, with the
        /// signed-in token) and gives its first name.
        /// </summary>
        static string AddOwnNextOfKin(StartedApp app)
        {
            // The "N" format gives 32 hex digits with no hyphens, and the first 8 are kept. For
            // example, "Kin3f9a0c1b" is unique enough that this test alone touches the entry.
            var name = "Kin" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var manager = (IUserProfileManager)app.Container.Resolve(typeof(IUserProfileManager));
            // The entry is added through the same manager instance the app uses, with the token of
            // the signed-in session, so the list page has no part in creating it.
            var added = StartedApp.Result(manager.AddNextOfKin(new AddNextOfKinEntity
            {
                Username = "maria.santos@mail.example", Firstname = name, Lastname = "Santos", Sex = "M",
                FamilyRelationshipID = 8, CountryId = 1, City = "Iloilo City", StreetAddress = "3 Luna Street",
                Mobile = "639175550404", Phone = "63335550404", UserPhoneNumberCountryId = 1, UserTelephoneNumberCountryId = 1
            }));
            // A StatusCode of 0 is the only result this helper accepts as a successful add.
            Assert.Equal(0, added.StatusCode);
            return name;
        }

        static NextOfKinViewModel WaitForNextOfKinList(StartedApp app, Func<NextOfKinViewModel, bool> shown)
        {
            var list = Wait<NextOfKinViewModel>(app, "NextOfKin");
            // Comparing p.BindingContext to list makes sure the shown page is the one bound to
            // this view model. The list must also be non-null and not busy before the caller's
            // condition is tried, so the condition can read NextOfKins safely.
            app.WaitFor(p => p.BindingContext == list && list.NextOfKins != null && !list.IsBusy && shown(list), "the next of kin list");
            return list;
        }

        /// <summary>Opens the next of kin list and taps the one with the given first name.</summary>
        static NextOfKinDetailedViewViewModel OpenNextOfKin(StartedApp app, string firstName)
        {
            // The list shows full names, so the match is on the first name followed by a space.
            // That keeps "Kin1234abcd" from matching a longer name that begins the same way.
            var list = WaitForNextOfKinList(app, l => l.NextOfKins.Any(k => k.Name.StartsWith(firstName + " ")));
            list.NavigateToNextOfKinDetailedViewCommand.Execute(list.NextOfKins.First(k => k.Name.StartsWith(firstName + " ")));
            var detail = Wait<NextOfKinDetailedViewViewModel>(app, "NextOfKinDetailedView");
            // Because && binds tighter than ||, the wait ends either when a formatted birth date
            // appears, or when FirstName has loaded and the view is no longer busy. An entry
            // without a birth date can therefore still finish loading.
            app.WaitFor(p => detail.formattedBirthDate != null || detail.FirstName == firstName && !detail.IsBusy, "the details");
            return detail;
        }

        [Fact]
        public void AddNextOfKin()
        {
            var app = OpenPersonalDetail("NEXT OF KIN", "NextOfKin");
            var name = "Kin" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var list = WaitForNextOfKinList(app, l => true);

            list.NavigateToAddCommand.Execute();
            var add = Wait<NextOfKinAddingViewModel>(app, "NextOfKinAdding");
            // The wait needs more than one mobile country entry before it goes on. The indexes set
            // below come from these lists.
            app.WaitFor(p => add.ListOfFamilyRelationships?.Count > 0 && add.ListOfCountry?.Count > 0 && add.ListOfMobile?.Count > 1 && !add.IsBusy, "the add form");
            // FindIndex returns -1 if "Brother" is missing, and that value would be assigned as
            // the selected index.
            add.SelectedFamilyRelationshipIndex = add.ListOfFamilyRelationships.FindIndex(r => r.FamilyRelationship == "Brother");
            add.FirstName = name;
            add.LastName = "Santos";
            add.SelectedSexIndex = 0;
            add.StreetAddress = "3 Luna Street";
            add.City = "Iloilo City";
            add.SelectedCountryIndex = 0;
            add.BirthDate = new DateTime(1990, 3, 5);
            // The mobile and phone country pickers are set by country name and not by position.
            // The assertions at the end then expect each entry to be saved with that country's
            // dial code in front.
            add.SelectedMobileIndex = add.ListOfMobile.IndexOf(add.ListOfMobile.First(c => c.ListCountry == "Philippines"));
            add.MobileEntry = "9175550303";
            add.SelectedPhoneIndex = add.ListOfPhone.IndexOf(add.ListOfPhone.First(c => c.ListCountry == "Norway"));
            add.PhoneEntry = "22334455";
            add.SaveCommand.Execute();

            // The new entry must show up in the list as first name plus last name before its
            // details are opened.
            WaitForNextOfKinList(app, l => l.NextOfKins.Any(k => k.Name == name + " Santos"));
            OpenNextOfKin(app, name);
            var shown = StartedApp.VisualElements(app.CurrentPage).OfType<Label>().Where(l => l.IsVisible).Select(l => l.Text).ToList();
            Assert.Contains("639175550303", shown);
            Assert.Contains("4722334455", shown);
        }

        [Fact]
        public void EditNextOfKin()
        {
            var app = OpenPersonalDetail("NEXT OF KIN", "NextOfKin");
            var name = AddOwnNextOfKin(app);
            // The list already on screen was loaded before the kin was added through the manager,
            // so it is left and opened again from Personal Details using PDList[3]. The receiver
            // expression, WaitFor included, is evaluated before the argument, so CurrentPage is
            // read only once Personal Details is shown.
            app.ViewModel<NextOfKinViewModel>().BackCommand.Execute();
            ((PersonalDetailsViewModel)app.WaitFor(p => p.GetType().Name == "PersonalDetails", "PersonalDetails").BindingContext)
                .NavigateToSpecificPageCommand.Execute(((PersonalDetailsViewModel)app.CurrentPage.BindingContext).PDList[3]);
            var detail = OpenNextOfKin(app, name);

            detail.EditCommand.Execute();
            var edit = Wait<NextOfKinEditingViewModel>(app, "NextOfKinEditing");
            app.WaitFor(p => edit.City == "Iloilo City" && edit.ListOfMobile?.Count > 1 && !edit.IsBusy, "the edit form");
            Assert.False(edit.IsPensionBeneficiaryVisibile); // Carlos is her pension beneficiary already
            edit.City = "Roxas City";
            edit.SaveCommand.Execute();

            // Saving must return to the same detail view model that opened the editor, and that
            // view model must then show the new city.
            Assert.Same(detail, Wait<NextOfKinDetailedViewViewModel>(app, "NextOfKinDetailedView"));
            app.WaitFor(p => detail.City == "Roxas City", "the saved city");

            // Opened again from the list, the stored mobile still has its dial code, so it saves again.
            detail.BackCommand.Execute();
            detail = OpenNextOfKin(app, name);
            detail.EditCommand.Execute();
            edit = Wait<NextOfKinEditingViewModel>(app, "NextOfKinEditing");
            app.WaitFor(p => edit.City == "Roxas City" && edit.ListOfMobile?.Count > 1 && !edit.IsBusy, "the edit form again");
            edit.City = "Iloilo City";
            edit.SaveCommand.Execute();
            // The check on the phone number shows that the second save kept the mobile number
            // exactly as it was stored when the kin was added.
            app.WaitFor(p => detail.City == "Iloilo City" && detail.PhoneNumber == "639175550404", "the second save");
        }

        [Fact]
        public void DeleteNextOfKin()
        {
            var app = OpenPersonalDetail("NEXT OF KIN", "NextOfKin");
            var name = AddOwnNextOfKin(app);
            app.ViewModel<NextOfKinViewModel>().BackCommand.Execute();
            ((PersonalDetailsViewModel)app.WaitFor(p => p.GetType().Name == "PersonalDetails", "PersonalDetails").BindingContext)
                .NavigateToSpecificPageCommand.Execute(((PersonalDetailsViewModel)app.CurrentPage.BindingContext).PDList[3]);
            var detail = OpenNextOfKin(app, name);

            // The answer has to be queued before DeleteCommand runs, because the delete asks for
            // confirmation through the page dialog service.
            Prism.Services.PageDialogService.QueuedAnswers.Enqueue("Yes");
            detail.DeleteCommand.Execute();

            // The condition needs a non-empty list and no entry that starts with the deleted name.
            // This keeps an empty list that is still loading from passing the check.
            WaitForNextOfKinList(app, l => l.NextOfKins.Count > 0 && !l.NextOfKins.Any(k => k.Name.StartsWith(name + " ")));
        }

        [Fact]
        public void ReorderNextOfKin()
        {
            var app = OpenPersonalDetail("NEXT OF KIN", "NextOfKin");
            var list = WaitForNextOfKinList(app, l => l.NextOfKins.Count > 1);
            var last = list.NextOfKins.Last().NextOfKinID;

            list.NavigateToSortingCommand.Execute();
            var sorting = Wait<NextOfKinSortingViewModel>(app, "NextOfKinSorting");
            app.WaitFor(p => sorting.NextOfKins?.Count > 1, "the list to sort");
            // Move takes the last item and puts it at index 0. For example, IDs [4, 7, 9] become
            // [9, 4, 7], so after saving, the reloaded list must begin with 9.
            sorting.NextOfKins.Move(sorting.NextOfKins.Count - 1, 0);
            sorting.SaveSortingCommand.Execute();
            WaitForNextOfKinList(app, l => l.NextOfKins.First().NextOfKinID == last);
            // The error text is looked up through the message helper by key, so the check compares
            // against the exact string the app would show.
            Assert.DoesNotContain(Message(app, "MESSAGE_ERROR_011"), Alerts.Shown);
        }
    
        [Fact]
        public void ChangeProfilePicture()
        {
            var app = SeafarerSession.SignIn();
            // The first main menu page is kept so that the later wait can require a different
            // MainMenu instance to appear after the photo is chosen.
            var menu = app.WaitFor(p => p.GetType().Name == "MainMenu", "MainMenu");
            MainMenuJobsTests.TapSideBar(app, "CHANGE PROFILE PICTURE");
            var change = Wait<ChangeProfilePictureViewModel>(app, "ChangeProfilePicture");
            var photo = new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3, 4 };
            // The media file is queued before SelectPhotoCommand runs, so the picker returns these
            // bytes and no real photo is chosen.
            Plugin.Media.CrossMedia.Enqueue(new Plugin.Media.Abstractions.MediaFile("new.png", () => new System.IO.MemoryStream(photo)));

            change.SelectPhotoCommand.Execute();

            app.WaitFor(p => p.GetType().Name == "MainMenu" && p != menu, "the main menu again");
            var manager = (ICommonServiceManager)app.Container.Resolve(typeof(ICommonServiceManager));
            // The stored picture is read back through the common service manager and must equal
            // the queued bytes exactly.
            Assert.Equal(photo, StartedApp.Result(manager.GetProfilePicture()).ImageData);
        }
    
        [Fact]
        public void EditBasicInformation()
        {
            var app = OpenPersonalDetail("BASIC INFORMATION", "BasicInformation");
            var basic = app.ViewModel<BasicInformationViewModel>();
            app.WaitFor(p => basic.GeneralInfo?.BirthPlace != null, "the basic information");
            // Four hex characters from a new GUID make the birth place differ from the stored one,
            // so the final wait only passes once the save is shown.
            var birthPlace = "Iloilo City " + Guid.NewGuid().ToString("N").Substring(0, 4);

            basic.NavigateToBasicInformationEditView.Execute();
            var edit = Wait<BasicInformationEditViewModel>(app, "BasicInformationEditView");
            // SelectedNationality must be set before editing begins, so the save sends a complete
            // form.
            app.WaitFor(p => edit.GeneralInfo?.FirstName == "Maria" && edit.SelectedNationality != null && !edit.IsBusy, "the edit form");
            edit.GeneralInfo.BirthPlace = birthPlace;
            edit.SaveCommand.Execute();

            Assert.Same(basic, Wait<BasicInformationViewModel>(app, "BasicInformation"));
            app.WaitFor(p => basic.GeneralInfo?.BirthPlace == birthPlace, "the saved birth place");
        }

        [Fact]
        public void EditContactInformation()
        {
            var app = OpenPersonalDetail("CONTACT INFORMATION", "ContactInformation");
            var contact = app.ViewModel<ContactInformationViewModel>();
            app.WaitFor(p => contact.ContactInfo?.Email1 != null, "the contact information");
            // A fresh suffix gives the Skype ID a new value on each run, so the final wait can
            // tell the saved value from the old one.
            var skype = "maria.sea." + Guid.NewGuid().ToString("N").Substring(0, 4);

            contact.NavigateToEditContactInformationViewCommand.Execute();
            var edit = Wait<ContactInformationEditViewModel>(app, "EditContactInformationView");
            app.WaitFor(p => edit.ContactInfo?.Email1 == "maria.santos@mail.example" && !edit.IsBusy, "the edit form");
            edit.ContactInfo.SkypeId = skype;
            edit.SaveCommand.Execute();

            Assert.Same(contact, Wait<ContactInformationViewModel>(app, "ContactInformation"));
            app.WaitFor(p => contact.ContactInfo?.SkypeId == skype, "the saved Skype ID");
        }

        [Fact]
        public void EditAddressInformation()
        {
            var app = OpenPersonalDetail("ADDRESS INFORMATION", "AddressInformation");
            var address = app.ViewModel<AddressInformationViewModel>();
            // The closest airport is also required after the save, so a reload that leaves it
            // empty does not count as success.
            app.WaitFor(p => address.AddressInformationEntity?.StreetAddress != null && !string.IsNullOrEmpty(address.ClosestAirport), "the address");
            var municipality = "Iloilo " + Guid.NewGuid().ToString("N").Substring(0, 4);

            address.NavigateToEditCommand.Execute();
            var edit = Wait<EditAddressInformationViewModel>(app, "EditAddressInformation");
            // The form counts as ready only when the street address and the selected airport are
            // both filled in and it is not busy.
            app.WaitFor(p => edit.StreetAddress == "12 Mabini Street" && edit.SelectedClosestAirport != null && !edit.IsBusy, "the edit form");
            edit.Municipality = municipality;
            edit.SaveAddressCommand.Execute();

            Assert.Same(address, Wait<AddressInformationViewModel>(app, "AddressInformation"));
            app.WaitFor(p => address.AddressInformationEntity?.Municipality == municipality && !string.IsNullOrEmpty(address.ClosestAirport), "the saved municipality");
        }
    
        static string Message(StartedApp app, string key)
        {
            // The message helper is resolved from the app's container, so keys turn into the same
            // text the app shows in its alerts.
            return ((MelviRix.Helpers.IMessageHelper)app.Container.Resolve(typeof(MelviRix.Helpers.IMessageHelper))).GetMessage(key);
        }

        [Fact]
        public void NextOfKinDetailsAfterTheSessionEndedLogsOut()
        {
            var app = OpenPersonalDetail("NEXT OF KIN", "NextOfKin");
            var list = WaitForNextOfKinList(app, l => l.NextOfKins.Count > 0);
            // Replacing the static access token makes the next call fail to authenticate. The app
            // must then go to the RememberedUser page and show the message for key
            // MESSAGE_ERROR_014.
            MelviRix.APIService.Base.ApiServiceBase.AccessToken = "ended-session";
            list.NavigateToNextOfKinDetailedViewCommand.Execute(list.NextOfKins.First());

            app.WaitFor(p => p.GetType().Name == "RememberedUser", "RememberedUser");
            Assert.Contains(Message(app, "MESSAGE_ERROR_014"), Alerts.Shown);
        }

        [Fact]
        public void NextOfKinWithoutLastNameIsNotSaved()
        {
            var app = OpenPersonalDetail("NEXT OF KIN", "NextOfKin");
            var name = "Kin" + Guid.NewGuid().ToString("N").Substring(0, 8);
            WaitForNextOfKinList(app, l => true).NavigateToAddCommand.Execute();
            var add = Wait<NextOfKinAddingViewModel>(app, "NextOfKinAdding");
            app.WaitFor(p => add.ListOfFamilyRelationships?.Count > 0 && add.ListOfMobile?.Count > 1 && !add.IsBusy, "the add form");
            // Last name, sex, country and birth date are left unset on purpose, so the save is
            // tried without a last name.
            add.SelectedFamilyRelationshipIndex = 0;
            add.FirstName = name;
            add.StreetAddress = "3 Luna Street";
            add.City = "Iloilo City";
            add.MobileEntry = "639175550303";
            add.PhoneEntry = "63335550303";

            add.SaveCommand.Execute();

            // The add page must still be current after the save, and reading the kin list from the
            // server confirms that no entry with this first name was stored.
            Assert.Same(add, app.CurrentPage.BindingContext);
            var manager = (IUserProfileManager)app.Container.Resolve(typeof(IUserProfileManager));
            Assert.DoesNotContain(StartedApp.Result(manager.GetSeafarerNextOfKins("maria.santos@mail.example")).NextOfKins, k => k.FirstName == name);
        }
    }
}
