/*
 * Holds a seafarer's general information together with option lists for country, marital status
 * and sex. OrganizeItems turns the stored codes into display names using those lists.
 */
using System.Collections.Generic;
using System.Linq;
using MelviRix.Entities.CommonEntities;

namespace MelviRix.Entities.SeafarerProfile
{
    public class GeneralInfoEntity : BaseEntity
    {
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Nationality { get; set; }
        public string MaritalStatus { get; set; }
        public System.DateTime? BirthDate { get; set; }
        public string BirthPlace { get; set; }
        public string Sex { get; set; }
        public int? CountryId { get; set; }
        public int? MaritalStatusId { get; set; }
        public List<CountryEntity> Countries { get; set; }
        public List<MaritalStatusEntity> MaritalStatuses { get; set; }
        public List<SexEntity> SexOptions { get; set; }
        public string SSID { get; set; }

        /// <summary>
        /// SexOptions and MaritalStatuses must both be set before calling, since Where and OrderBy
        /// throw on a null source.
        /// </summary>
        public void OrganizeItems()
        {
            // Replaces the Sex code with the matching SexName; if nothing matches, Sex becomes
            // null. A second call would look up the name as a code.
            Sex = SexOptions.Where(s => s.Sex == Sex).Select(s => s.SexName)?.FirstOrDefault();
            MaritalStatuses = MaritalStatuses.OrderBy(x => x.MaritalStatusName).ToList();
            // Sorts the statuses by name first, and only looks up MaritalStatus when an ID exists.
            if(MaritalStatusId.HasValue)
                MaritalStatus = MaritalStatuses.Where(x => x.MaritalStatusId == MaritalStatusId).Select(x => x.MaritalStatusName)?.FirstOrDefault();
        }
    }
}
