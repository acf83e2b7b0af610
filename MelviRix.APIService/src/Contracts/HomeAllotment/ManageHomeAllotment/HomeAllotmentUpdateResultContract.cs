/*
 * Declares no members of its own; any content comes from BaseContract.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment
{
    public class HomeAllotmentUpdateResultContract : BaseContract
    {
    }
}
