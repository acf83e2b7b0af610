/*
 * Declares no members of its own; any content comes from BaseContract.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.SeafarerProfile.ContactInformation
{
    public class UpdateContactInformationResultContract : BaseContract
    {

    }
}
