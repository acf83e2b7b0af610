/*
 * One service status code with its count, as held in SeaServiceStatusesEntity.Statuses.
 */
namespace MelviRix.Entities.SeafarerSeaService
{
    public class SeaServiceStatusEntity
    {
        public string ServiceStatusCode { get; set; }
        public int Count { get; set; }
    }
}
