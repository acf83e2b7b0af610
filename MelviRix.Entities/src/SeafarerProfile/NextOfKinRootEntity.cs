/*
 * Holds the next-of-kin list alongside the option lists for relationship, country and sex.
 */
using System.Collections.Generic;
using MelviRix.Entities.CommonEntities;

namespace MelviRix.Entities.SeafarerProfile
{
    public class NextOfKinRootEntity : BaseEntity
    {
        public List<NextOfKinEntity> NextOfKins { get; set; }
        public List<FamilyRelationshipEntity> FamilyRelationships { get; set; }
        public List<CountryEntity> CountryOptions { get; set; }
        public List<SexEntity> SexOptions { get; set; }
    }
}
