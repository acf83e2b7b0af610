/*
 * Pairs a next of kin id with an integer order position.
 */
namespace MelviRix.APIService.Contracts.SeafarerProfile.NextOfKin
{
    public class NextOfKinSortingContract : BaseContract
    {
        public int NextOfKinID { get; set; }
        public int Order { get; set; }
    }
}
