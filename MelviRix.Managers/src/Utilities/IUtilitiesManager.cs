using MelviRix.Entities.Utilities;
using System.Threading.Tasks;

namespace MelviRix.Managers.Utilities
{
    /// <summary>
    /// IUtilitiesManager
    /// </summary>
    public interface IUtilitiesManager
    {
        /// <summary>
        /// Checks if force update.
        /// </summary>
        /// <returns></returns>
        Task<UtilitiesEntity> CheckIfForceUpdate();
    }
}
