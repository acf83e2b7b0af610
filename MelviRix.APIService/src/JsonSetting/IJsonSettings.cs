using Newtonsoft.Json;

namespace MelviRix.APIService.JsonSetting
{
    /// <summary>
    /// For handling Json Settings
    /// </summary>
    public interface IJsonSettings
    {
        /// <summary>
        /// Json Serializer Setting
        /// </summary>
        /// <returns></returns>
        JsonSerializerSettings jsonSerializerSettings();
    }
}
