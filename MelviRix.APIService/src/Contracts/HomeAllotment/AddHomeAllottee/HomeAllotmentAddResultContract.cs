/*
 * Declares no members of its own; any content comes from BaseContract.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.HomeAllotment.AddHomeAllottee
{
    public class HomeAllotmentAddResultContract : BaseContract
    {
    }
}
