/*
 * Conversation operation results: 0 success, 1 failure, network and unknown errors at 100 and 101.
 */
namespace MelviRix.Common.Common
{
    public enum ConversationEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 100,
        UknownError = 101
    }
}
