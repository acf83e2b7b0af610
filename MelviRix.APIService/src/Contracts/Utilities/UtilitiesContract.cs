/*
 * Carries one ForceFlag boolean with BaseContract's members.
 */
namespace MelviRix.APIService.Contracts.Utilities
{
    public class UtilitiesContract : BaseContract
    {
        public bool ForceFlag { get; set; }
    }
}
