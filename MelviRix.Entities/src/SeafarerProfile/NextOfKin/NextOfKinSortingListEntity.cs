/*
 * Holds a user's next-of-kin ID and order pairs. The constructor makes the collection empty rather
 * than null, and changes to it raise collection notifications.
 */
using System.Collections.ObjectModel;

namespace MelviRix.Entities.SeafarerProfile.NextOfKin
{
    public class NextOfKinSortingListEntity
    {
        public string username { get; set; }
        public ObservableCollection<NextOfKinSortingEntity> NokOrderPairs { get; set; }
        public NextOfKinSortingListEntity()
        {
            NokOrderPairs = new ObservableCollection<NextOfKinSortingEntity>();
        }
    }
}
