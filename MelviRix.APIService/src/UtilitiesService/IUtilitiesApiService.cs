/*
 * Makes a parameterless asynchronous check that returns a UtilitiesEntity about forced updates.
 */
using MelviRix.Entities.Utilities;
using System.Threading.Tasks;

namespace MelviRix.APIService.UtilitiesService
{
    public interface IUtilitiesApiService
    {
        Task<UtilitiesEntity> CheckIfForceUpdate();
    }
}
