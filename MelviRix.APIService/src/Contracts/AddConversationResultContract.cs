/*
 * Adds no members; it carries only what BaseContract defines.
 */
namespace MelviRix.APIService.Contracts
{
    public class AddConversationResultContract : BaseContract
    {
    }
}
