/*
 * Lists a user's social security payments, reports whether any exist, returns a payment PDF string
 * synchronously for a document id, and checks a URL's availability asynchronously.
 */
using MelviRix.APIService.Contracts.SocialSecurityPayments;
using System.Threading.Tasks;

namespace MelviRix.APIService.SocialSecurityPaymentService
{
    public interface ISocialSecurityPaymentService
    {
        Task<SocialSecurityPaymentContract> GetSSPaymentList(string userID);
        string GetSSPPDF(string userID, string seafarerDocumentId, bool isWithToken = false);
        Task<CheckSSPAvailabilityContract> CheckSSPAvailability(string url);
        Task<HasSSPaymentsContract> GetHasSSPayment(string userID);
    }
}
