using MelviRix.Entities.ProvidentFund;
using System.Threading.Tasks;

namespace MelviRix.Managers.ProvidentFund
{
    /// <summary>
    /// Pension fund summary and statements of account, with PDF addresses built per year.
    /// </summary>
    public interface IProvidentFundManager
    {
        /// <summary>
        /// Gets the summary.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <returns></returns>
        Task<PensionFundEntity> GetSummary(string userID);

        /// <summary>
        /// Gets the statementof account.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <returns></returns>
        Task<SOAEntity> GetStatementofAccount(string userID);

        /// <summary>
        /// Gets the soapdf.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <param name="year">The year.</param>
        /// <param name="isWithToken">if set to <c>true</c> [is with token].</param>
        /// <returns></returns>
        string GetSOAPDF(string userID, int year, bool isWithToken = false);

        /// <summary>
        /// Checks the document availability.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        Task<CheckDocumentAvailabilityEntity> CheckDocumentAvailability(string url);
    }
}
