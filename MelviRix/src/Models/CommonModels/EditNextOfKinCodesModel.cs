/*
 * Holds one country entry for the next-of-kin edit list: country name, display text, dial code and
 * nullable country identifier.
 */
namespace MelviRix.Models.CommonModels
{
   public class EditNextOfKinCodesModel
    {
        public string ListCountry { get; set; }
        public string ListBoxDisplay { get; set; }
        public string ListBoxDialCode { get; set; }
        public int? ListCountryId { get; set; }
    }
}
