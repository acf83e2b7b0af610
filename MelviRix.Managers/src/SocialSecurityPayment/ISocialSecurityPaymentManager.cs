using MelviRix.Entities.SocialSecurityPayment;
using System.Threading.Tasks;

namespace MelviRix.Managers.SocialSecurityPayment
{
    /// <summary>
    /// ISocialSecurityPaymentManager
    /// </summary>
    public interface ISocialSecurityPaymentManager
    {
        /// <summary>
        /// Gets the social security payment list.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <returns></returns>
        Task<SocialSecurityPaymentEntity> GetSSPaymentList(string userID);

        /// <summary>
        /// Gets the ssppdf.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <param name="seafarerDocumentId">The seafarer document identifier.</param>
        /// <param name="isWithToken">if set to <c>true</c> [is with token].</param>
        /// <returns></returns>
        string GetSSPPDF(string userID, string seafarerDocumentId, bool isWithToken = false);

        /// <summary>
        /// Checks the ssp availability.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        Task<CheckSSPAvailabilityEntity> CheckSSPAvailability(string url);

        /// <summary>
        /// Gets the has ss payment.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <returns></returns>
        Task<HasSSPaymentsEntity> GetHasSSPayment(string userID);
    }
}
