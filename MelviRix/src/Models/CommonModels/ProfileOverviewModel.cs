using Xamarin.Forms;


namespace MelviRix.Models.CommonModels
{
    /// <summary>
    /// Profile section entry with completion icon and colour and the page it opens.
    /// </summary>
    public class ProfileOverviewModel
    {
        /// <summary>
        /// Backing prroperty for IsCompletedIcon
        /// </summary>
        public string IsCompletedIcon { get; set; }

        /// <summary>
        /// Backing prroperty for Page
        /// </summary>
        public string Page { get; set; }

        /// <summary>
        /// Backing prroperty for PageTitle
        /// </summary>
        public string PageTitle { get; set; }

        /// <summary>
        /// Backing prroperty for IsCompletedColor
        /// </summary>
        public Color IsCompletedColor { get; set; }

        /// <summary>
        /// Backing prroperty for Title
        /// </summary>
        public ProfileTitleModel Title { get; set; }
    }
}
