/*
 * Declares no members beyond an empty public constructor.
 */
namespace MelviRix.Models.SeaServices
{
    public class SeaServiceDetailModel
    {
        public SeaServiceDetailModel()
        {
        }
    }
}
