using MelviRix.Entities;
using System.Threading.Tasks;

namespace MelviRix.Managers.RemittanceStatus
{
    /// <summary>
    /// IRemittanceStatusManager
    /// </summary>
    public interface IRemittanceStatusManager
    {
        /// <summary>
        /// Gets the remittance status.
        /// </summary>
        /// <param name="code">The application code.</param>
        /// <returns></returns>
        Task<RemittanceStatusEntity> GetRemittanceStatus(string code);
    }
}
