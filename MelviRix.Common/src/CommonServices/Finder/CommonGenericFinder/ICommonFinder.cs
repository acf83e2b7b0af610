/*
 * Declares one lookup per entity kind: each takes the list to search as a parameter on every call,
 * along with a nullable int id, and returns a string for that entity.
 */
namespace MelviRix.Common.CommonServices.Finder.CommonGenericFinder
{
    using System.Collections.Generic;
    using MelviRix.Entities.CommonEntities.Bank;
    using MelviRix.Entities.CommonEntities.PersonalIDTypes;
    using MelviRix.Entities.SeafarerProfile;

    public interface ICommonFinder
    {
        string GetItemFamilyRelationshipNameWithIdIfNotNull(List<FamilyRelationshipEntity> list, int? id);

        string GetItemBankNameWithIdIfNotNull(List<BankEntity> list, int? id);

        string GetItemCountryItemWithIdIfNotNull(List<CountryEntity> list, int? id);

        string GetItemPersonalIDTypeWithIdIfNotNull(List<PersonalIDTypeEntity> list, int? id);
    }
}
