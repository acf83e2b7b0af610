/*
 * Drives the applicant's address and other-information screens through their view models. Each
 * test signs in as an applicant, opens a page through the menu's NavigateToPageCommand, waits
 * until the page's data has loaded, then reads or edits it. Edits go through an edit page's view
 * model and a save command. After saving, the test waits for the saved-changes alert and checks
 * the value on the page shown next. The helpers share no state, and every test starts from its own
 * sign-in.
 */
using System.Linq;
using MelviRix.ViewModels.PopUpViewModels;
using MelviRix.ViewModels.ProfileViewModels.AddressInformationViewModels.ApplicantAddressInformationViewModels;
using MelviRix.ViewModels.ProfileViewModels.OtherInformationViewModels;
using MelviRix.Views.PopUp;
using MelviRix.Views.Profile.ApplicantAddressInformation;
using MelviRix.Views.Profile.OtherInformationViews;
using Xamarin.Forms;
using Xunit;
using static MelviRix.Tests.ApplicantJobsTests;

namespace MelviRix.Tests
{
    /// <summary>
    /// The applicant's address and other information, opened from the
    /// Personal tab of the (refused) ApplicantMenu, whose view model is driven as its tab would.
    /// </summary>
    public class ApplicantProfileTests
    {
        /// <summary>
        /// TabIndex is set first, and the PDList entry whose Page equals the given name is passed
        /// to the command. First throws if no entry matches, and the cast throws if the page shown
        /// is bound to another type.
        /// </summary>
        static TViewModel Open<TPage, TViewModel>(SignedIn s, string page) where TPage : Page
        {
            s.Menu.TabIndex = 1;
            s.Menu.NavigateToPageCommand.Execute(s.Menu.PDList.First(p => p.Page == page));
            return (TViewModel)s.App.WaitFor<TPage>().BindingContext;
        }

        static ApplicantAddressInformationViewModel OpenAddress(SignedIn s)
        {
            var address = Open<ApplicantAddressInformation, ApplicantAddressInformationViewModel>(s, "ApplicantAddressInformation");
            // The ?. makes a view model whose AddressInformation is still null count as not
            // loaded, so callers can read AddressInformation without a null check.
            Until(() => !address.IsBusy && address.AddressInformation?.Street != null, "the address");
            return address;
        }

        static OtherInformationViewModel OpenOtherInformation(SignedIn s)
        {
            var other = Open<OtherInformation, OtherInformationViewModel>(s, "OtherInformation");
            Until(() => !other.IsBusy && other.ApplicantOtherInformation?.Ranks != null, "the other information");
            return other;
        }

        [Fact]
        public void ViewApplicantAddress()
        {
            var s = SignInAsApplicant();

            var address = OpenAddress(s);

            Assert.Equal("Davao City", address.AddressInformation.City);
            Assert.Equal("Philippines", address.AddressInformation.HomeCountry?.CountryName);
        }

        [Fact]
        public void EditApplicantAddress()
        {
            var s = SignInAsApplicant();
            var address = OpenAddress(s);

            address.NavigateToEditCommand.Execute();
            var form = (EditApplicantAddressInformationViewModel)s.App.WaitFor<EditApplicantAddressInformation>().BindingContext;
            // The form must show the current street and a closest airport before editing, so the
            // save below sends the loaded values with only the street changed.
            Until(() => !form.IsBusy && form.StreetAddress == address.AddressInformation.Street && form.SelectedClosestAirport != null, "the address filled in");
            form.StreetAddress = "27 Rizal Avenue";
            form.SaveAddressCommand.Execute();

            Alerts.WaitFor("Your changes have been saved.");
            s.App.WaitFor<ApplicantAddressInformation>();
            // This reads the view model of whichever page is current, not the one captured before
            // editing, so the check holds whether that page was kept or built again.
            Until(() => ((ApplicantAddressInformationViewModel)s.App.CurrentPage.BindingContext).AddressInformation?.Street == "27 Rizal Avenue", "the new street shown");
        }

        [Fact]
        public void ViewOtherInformation()
        {
            var s = SignInAsApplicant();

            var other = OpenOtherInformation(s);

            Assert.NotNull(other.ApplicantOtherInformation.SelectedRank1);
            Assert.NotNull(other.ApplicantOtherInformation.AvailableFrom);
        }

        [Fact]
        public void EditOtherInformation()
        {
            var s = SignInAsApplicant();
            var other = OpenOtherInformation(s);

            other.NavigateToEditOtherInfoCommand.Execute();
            var form = (EditOtherInformationViewModel)s.App.WaitFor<EditOtherInformation>().BindingContext;
            Until(() => !form.IsBusy && form.SelectedPreferredPosition != null, "the information filled in");
            // With "PreferredPosition" the command opens the rank popup, and the rank picked there
            // comes back as the form's SelectedPreferredPosition.
            form.ShowPopUpCommand.Execute("PreferredPosition");
            var ranks = (RankPopUpViewModel)s.App.WaitFor<RankPopUp>().BindingContext;
            Until(() => ranks.Ranks != null && ranks.Ranks.Count > 0, "ranks");
            ranks.GetRankCommand.Execute(ranks.Ranks.First(r => r.RankName == "Bosun"));
            s.App.WaitFor<EditOtherInformation>();
            Assert.Equal("Bosun", form.SelectedPreferredPosition.RankName);
            form.SaveCommand.Execute();

            Alerts.WaitFor("Your changes have been saved.");
            s.App.WaitFor<OtherInformation>();
            // The rank is checked on the page shown after saving, once it reports the new rank,
            // rather than on the edit form.
            Assert.Equal("Bosun", OpenOtherInformationAgain(s).ApplicantOtherInformation.SelectedRank1?.RankName);
        }

        static OtherInformationViewModel OpenOtherInformationAgain(SignedIn s)
        {
            var other = (OtherInformationViewModel)s.App.CurrentPage.BindingContext;
            Until(() => !other.IsBusy && other.ApplicantOtherInformation?.SelectedRank1?.RankName == "Bosun", "the new rank shown");
            return other;
        }
    }
}
