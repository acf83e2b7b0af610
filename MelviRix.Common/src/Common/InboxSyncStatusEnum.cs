/*
 * Inbox sync results with the same 0 to 3 numbering as InboxDetatilStatusEnum.
 */
namespace MelviRix.Common.Common
{
    public enum InboxSyncStatusEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 2,
        UknownError = 3
    };
}
