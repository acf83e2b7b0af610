/*
 * Declares SMS, dialer and email actions, each taking one address string and returning a bool
 * result.
 */
namespace MelviRix.Common.CommonServices.PhoneMessaging
{
    public interface IPhoneMessagingService
    {
        bool SendSMS(string PhoneNumber);

        bool OpenDialer(string Number);

        bool SendEmail(string Email);
    }
}
