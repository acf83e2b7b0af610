/*
 * An applicant's airport with its country ID. Only AirportName notifies bindings, through Prism's
 * SetProperty, which raises the event only when the value differs.
 */
using Prism.Mvvm;

namespace MelviRix.Entities.SeafarerProfile
{
    public class ApplicantAirportEntity : BindableBase
    {
        public int? AirportId { set; get; }
        public int? CountryId { set; get; }
        private string _AirportName;
        public string AirportName
        {
            set
            {
                SetProperty(ref _AirportName, value);
            }
            get
            {
                return _AirportName;
            }
        }
    }
}
