/*
 * An airport option whose name setter goes through Prism's SetProperty, so bound views are told of
 * changes. AirportId is a plain property and raises no notification.
 */
using Prism.Mvvm;

namespace MelviRix.Entities.SeafarerProfile
{
    public class AirportEntity : BindableBase
    {
        public int? AirportId { set; get; }
        private string _airportName;
        public string AirportName
        {
            set
            {
                SetProperty(ref _airportName, value);
            }
            get
            {
                return _airportName;
            }
        }
    }
}
