/*
 * Conversation message results, numbered like ConversationEnum: 0, 1, 100 and 101.
 */
namespace MelviRix.Common.Common
{
    public enum ConversationMessageEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 100,
        UknownError = 101
    }
}
