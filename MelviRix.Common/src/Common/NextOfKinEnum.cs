/*
 * Next-of-kin operation results numbered 0 to 3, plus NetworkTimeOut at 100.
 */
namespace MelviRix.Common.Common
{
    public enum NextOfKinEnum
    {
        Successful = 0,
        Unsuccessful = 1,
        NetworkError = 2,
        UknownError = 3,
        
        NetworkTimeOut = 100
    };
}
