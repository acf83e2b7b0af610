/*
 * Carries one boolean Result with BaseContract's members.
 */
namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class ForceUpdateContactAddressContract : BaseContract
    {

        public bool Result { get; set; }

    }
}
