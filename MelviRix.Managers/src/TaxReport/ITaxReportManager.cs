using MelviRix.Entities.TaxReport;
using System.Threading.Tasks;

namespace MelviRix.Managers.TaxReport
{
    /// <summary>
    /// ITaxReportManager
    /// </summary>
    public interface ITaxReportManager
    {
        /// <summary>
        /// Gets the tax report list.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <returns></returns>
        Task<TaxReportEntity> GetTaxReportList(string userID);

        /// <summary>
        /// Gets the tax report pdf.
        /// </summary>
        /// <param name="userID">The user identifier.</param>
        /// <param name="taxreportid">The taxreportid.</param>
        /// <param name="isWithToken">if set to <c>true</c> [is with token].</param>
        /// <returns></returns>
        string GetTaxReportPDF(string userID, string taxreportid, bool isWithToken = false);

        /// <summary>
        /// Checks the tax report availability.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        Task<CheckTaxReportAvailabilityEntity> CheckTaxReportAvailability(string url);
    }
}
