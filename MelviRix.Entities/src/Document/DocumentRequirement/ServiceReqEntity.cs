/*
 * Adds nothing, offering only the inherited status and type filters.
 */
using Newtonsoft.Json;

namespace MelviRix.Entities.Document.DocumentRequirement
{
    public class ServiceReqEntity : BaseServiceReqEntity
    {
    }
}
