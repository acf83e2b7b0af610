/*
 * Supplies serializer settings that skip null properties when writing and ignore JSON members with
 * no matching property when reading.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.JsonSetting
{
    public class JsonSettings : IJsonSettings
    {
        public JsonSerializerSettings jsonSerializerSettings()
        {
            
            return new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
            };
        }
    }
}
