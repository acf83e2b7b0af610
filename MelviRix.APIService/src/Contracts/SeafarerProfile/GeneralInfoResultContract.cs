/*
 * Adds no members; it carries only what BaseContract defines.
 */
namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class GeneralInfoResultContract : BaseContract
    {
    }
}
