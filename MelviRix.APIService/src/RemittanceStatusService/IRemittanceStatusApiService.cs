/*
 * Looks up a remittance status by a single string code.
 */
using MelviRix.APIService.Contracts.RemittanceStatus;
using System.Threading.Tasks;

namespace MelviRix.APIService.RemittanceStatusService
{
    public interface IRemittanceStatusApiService
    {
        Task<RemittanceStatusContract> GetRemittanceStatus(string code);
    }
}
