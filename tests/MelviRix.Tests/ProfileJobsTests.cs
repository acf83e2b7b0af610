using System.Linq;
using MelviRix.Models;
using MelviRix.ViewModels;
using MelviRix.ViewModels.ProfileViewModels;
using MelviRix.ViewModels.ProfileViewModels.PersonalIDViewModels;
using Xamarin.Forms;
using Xunit;

namespace MelviRix.Tests
{
    /// <summary>
    /// Jobs J1-J7, J10-J17 and J20 for the seafarer: personal details, basic, contact and address
    /// information, next of kin, personal IDs and the profile picture.
    /// </summary>
    public class ProfileJobsTests
    {
        /// <summary>Waits for the page of the given class name and gives its view model.</summary>
        static TViewModel Wait<TViewModel>(StartedApp app, string page) where TViewModel : class
        {
            return (TViewModel)app.WaitFor(p => p.GetType().Name == page, page).BindingContext;
        }

        /// <summary>Signs Maria in, opens Personal Details from the main menu and taps an entry.</summary>
        static StartedApp OpenPersonalDetail(string title, string page)
        {
            var app = MainMenuJobsTests.SignInToMainMenu();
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

            var details = (PersonalDetailsViewModel)app.ShownPages.Last(p => p.GetType().Name == "PersonalDetails").BindingContext;
            Assert.Equal(new[] { "BASIC INFORMATION", "CONTACT INFORMATION", "ADDRESS INFORMATION", "NEXT OF KIN", "PERSONAL ID" },
                details.PDList.Select(i => i.Title));
        }

        [Fact]
        public void ViewBasicInformation()
        {
            var app = OpenPersonalDetail("BASIC INFORMATION", "BasicInformation");
            var basic = app.ViewModel<BasicInformationViewModel>();

            app.WaitFor(p => basic.GeneralInfo?.BirthPlace != null, "the basic information");
            Assert.Equal("Maria", basic.GeneralInfo.FirstName);
            Assert.Equal("Santos", basic.GeneralInfo.LastName);
            Assert.Equal("Iloilo City", basic.GeneralInfo.BirthPlace);
        }

        [Fact]
        public void ViewContactInformation()
        {
            var app = OpenPersonalDetail("CONTACT INFORMATION", "ContactInformation");
            var contact = app.ViewModel<ContactInformationViewModel>();

            app.WaitFor(p => contact.ContactInfo?.Email1 != null, "the contact information");
            Assert.Equal("maria.santos@mail.example", contact.ContactInfo.Email1);
            contact.CopyPopUpMenuCommand.Execute(contact.ContactInfo.MobilePhone1);
            app.WaitFor(p => p.GetType().Name == "CopyMenuNumberPopUp", "the copy menu");
        }

        [Fact]
        public void ViewAddressInformation()
        {
            var app = OpenPersonalDetail("ADDRESS INFORMATION", "AddressInformation");
            var address = app.ViewModel<AddressInformationViewModel>();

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
            Assert.Contains(ids.PersonalIDs, i => i.IDNumber == "34-1234567-8" && !string.IsNullOrEmpty(i.IDTitle) && !string.IsNullOrEmpty(i.Country));
        }
    }
}
