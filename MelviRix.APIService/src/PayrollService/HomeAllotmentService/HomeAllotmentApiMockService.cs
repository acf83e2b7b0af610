/*
 * Serves canned home-allotment data in place of a real API, through the IHomeAllotmentApiService
 * interface. The constructor builds every response object once and stores it in a field. Each
 * supported method waits half a second and then returns the same stored instance. It ignores
 * usernames, IDs and request content, except for the IsSelfAllottee flag, which picks between a
 * prefilled self-allottee form and a blank form. Deleting, updating and fetching an allottee by ID
 * are not supported and throw.
 */
#region Using Directives

using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.CommonContracts.Bank;
using MelviRix.APIService.Contracts.CommonContracts.Currency;
using MelviRix.APIService.Contracts.HomeAllotment;
using MelviRix.APIService.Contracts.HomeAllotment.AddHomeAllottee;
using MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment;
using MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.Entities.Models.HomeAllotment;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace MelviRix.APIService.PayrollService.HomeAllotmentService
{
    /// <summary>
    /// The fields are set only in the constructor and never replaced. Because results are returned
    /// by reference, any change a caller makes to a returned object or list will show up in later
    /// calls on the same instance.
    /// </summary>
    public class HomeAllotmentApiMockService : IHomeAllotmentApiService
    {
        /// <summary>
        /// Holds one summary entry. HomeAllotments returns it as the allotment list for every
        /// username.
        /// </summary>
        private List<HomeAllotmentSummaryContract> HomeAllotmentRootContract;

        /// <summary>
        /// HomeAllotmentDetailed returns this for any username and allottee ID.
        /// </summary>
        private HomeAllotmentDetailedContract HomeAllotmentDetailedContract;

        /// <summary>
        /// A prefilled form for the seafarer as their own allottee.
        /// GetAllotteeItemsWithoutAllotteeID returns it when IsSelfAllottee is true.
        /// </summary>
        private HomeAllotmentSelfDetailedContract HomeAllotmentSelfDetailedContract;

        /// <summary>
        /// A form whose personal and payment fields are null or empty but whose lookup lists are
        /// filled. It is returned when IsSelfAllottee is false.
        /// </summary>
        private HomeAllotmentSelfDetailedContract HomeAllotmentAllotteeItems;

        /// <summary>
        /// AddAllottee returns this for any submitted model.
        /// </summary>
        private HomeAllotmentAddResultContract HomeAllotmentAddResultContract; 

        public HomeAllotmentApiMockService()
        {
            #region HomeAllotment Root

            this.HomeAllotmentRootContract = new List<HomeAllotmentSummaryContract>()
            {
                new HomeAllotmentSummaryContract
                {
                    ID = 1,
                    FirstName = "MOCK_FN",
                    LastName = "MOCK_LN",
                    Description = "Son", // Family Relationship String
                    AmountBreakdown = 2000.00,
                    PaymentMode = "PHP"
                }
            };
            #endregion
            #region HomeAllotment Detailed

            // FamilyRelationshipID, CountryId and BankId are all 1. Each matches the single entry
            // in its lookup list, so a consumer that resolves IDs against these lists finds "Son",
            // "Philippines" and "BDO".
            this.HomeAllotmentDetailedContract = new HomeAllotmentDetailedContract
            {
                ID = 1,
                // Allottee Details 
                IsSelfAllotee = false,
                FamilyRelationshipID = 1,
                LastName = "Mock_LN_1",
                FirstName = "Mock_FN_1",
                MiddleName = "Mock_MN_1",
                PhoneNumber = "+63123456",
                MobileNumber = "+631234567890",
                StreetAddress = "Mock_Address",
                City = "MockCity",
                ZipCode = "1234",
                CountryId = 1,

                // Other sources
                Countries = new List<CountryContract>
                {
                    new CountryContract
                    {
                        CountryId = 1,
                        CountryCode = "PH",
                        CountryName = "Philippines",
                        DialCode = null
                    }
                },
                PaymentMode = "PHP",
                BankId = 1,
                Banks = new List<BankContract>
                {
                    new BankContract
                    {
                        BankId = 1,
                        BankName = "BDO"
                    }
                },

                FamilyRelationships = new List<FamilyRelationshipContract>
                {
                    new FamilyRelationshipContract
                    {
                        FamilyRelationshipID = 1,
                        FamilyRelationship = "Son"
                    }
                },

                AccountNumber = "1234567890",
                AmountBreakdown = 200,

                // Messages
                Message = string.Empty,
                StatusCode = 0
            };

            #endregion

            #region Allottee Detailed

            // FamilyRelationshipID 1 resolves to "Self" in this object's own relationship list.
            // PaymentMode "USD" matches the only CurrencyId in Currencies.
            HomeAllotmentSelfDetailedContract = new HomeAllotmentSelfDetailedContract
            {
                FamilyRelationshipID = 1,
                LastName = "MOCK_LN",
                FirstName = "MOCK_FN",
                MiddleName = "MOCK_MN",
                PhoneNumber = "+6312345",
                MobileNumber = "+631234567890",
                StreetAddress = "MOCK_ADDRESS",
                City = "MOCK_CITY",
                ZipCode = "MOCK_ZIPCODE",
                CountryId = 1,
                BankId = 1,
                PaymentMode = "USD",
                AccountNumber = "1234567890",
                AmountBreakdown = 200,
                Order = 1,
                FamilyRelationships = new List<FamilyRelationshipContract>
                {
                    new FamilyRelationshipContract
                    {
                        FamilyRelationshipID = 1,
                        FamilyRelationship = "Self"
                    },
                    new FamilyRelationshipContract
                    {
                        FamilyRelationshipID = 2,
                        FamilyRelationship = "Wife"
                    }
                },
                Countries = new List<CountryContract>
                {
                    new CountryContract
                    {
                        CountryId = 1,
                        CountryCode = "PH",
                        CountryName = "Philippines",
                        DialCode = 63
                    }
                },
                Banks = new List<BankContract>
                {
                    new BankContract
                    {
                        BankId = 1,
                        BankName = "BDO"
                    }
                },
                Currencies = new List<CurrencyContract>
                {
                    new CurrencyContract
                    {
                        CurrencyId = "USD",
                        CurrencyName = "USD"
                    }
                }
            };

            // This local variable has the same name as the field. Within the constructor, the bare
            // name refers to the local, not the field.
            HomeAllotmentSelfDetailedContract HomeAllotmentAllotteeItems = new HomeAllotmentSelfDetailedContract
            {
                FamilyRelationshipID = null,
                LastName = String.Empty,
                FirstName = String.Empty,
                MiddleName = String.Empty,
                PhoneNumber = String.Empty,
                MobileNumber = String.Empty,
                StreetAddress = String.Empty,
                City = String.Empty,
                ZipCode = String.Empty,
                CountryId = null,
                BankId = null,
                PaymentMode = String.Empty,
                AccountNumber = String.Empty,
                AmountBreakdown = null,
                Order = null,
                FamilyRelationships = new List<FamilyRelationshipContract>
                {
                    new FamilyRelationshipContract
                    {
                        FamilyRelationshipID = 1,
                        FamilyRelationship = "Self"
                    },
                    new FamilyRelationshipContract
                    {
                        FamilyRelationshipID = 2,
                        FamilyRelationship = "Wife"
                    }
                },
                Countries = new List<CountryContract>
                {
                    new CountryContract
                    {
                        CountryId = 1,
                        CountryCode = "PH",
                        CountryName = "Philippines",
                        DialCode = 63
                    }
                },
                Banks = new List<BankContract>
                {
                    new BankContract
                    {
                        BankId = 1,
                        BankName = "BDO"
                    }
                },
                Currencies = new List<CurrencyContract>
                {
                    new CurrencyContract
                    {
                        CurrencyId = "USD",
                        CurrencyName = "USD"
                    }
                }
            };

            // The this qualifier is needed to reach the field past the same-named local. Without
            // it, the line would assign the local to itself. The field would then stay null, and
            // the non-self branch of GetAllotteeItemsWithoutAllotteeID would return null.
            this.HomeAllotmentAllotteeItems = HomeAllotmentAllotteeItems;

            // The result carries an empty message and status code 0 for every add request.
            this.HomeAllotmentAddResultContract = new HomeAllotmentAddResultContract
            {
                Message = String.Empty,
                StatusCode = 0
            };

            #endregion
        }

        /// <summary>
        /// Username is not read. The same list instance comes back each time, so entries a caller
        /// adds or removes remain for later calls.
        /// </summary>
        public async Task<List<HomeAllotmentSummaryContract>> HomeAllotments(string Username)
        {
            // Awaiting the delay makes the call finish asynchronously, about 500 ms later, before
            // the stored data is returned.
            await Task.Delay(500);

            return this.HomeAllotmentRootContract;
        }

        /// <summary>
        /// Neither the username nor the allottee ID is read. Every call yields the same detailed
        /// contract.
        /// </summary>
        public async Task<HomeAllotmentDetailedContract> HomeAllotmentDetailed(string Username, int alloteeID)
        {
            await Task.Delay(500);

            return this.HomeAllotmentDetailedContract;
        }

        /// <summary>
        /// alloteeID is not read. Only IsSelfAllottee decides which stored form is returned.
        /// </summary>
        public async Task<HomeAllotmentSelfDetailedContract> GetAllotteeItemsWithoutAllotteeID(string Username, int? alloteeID, bool IsSelfAllottee)
        {
            await Task.Delay(500);

            #region Mock Return
            // True gives the prefilled self form. False gives the blank template, which shares the
            // same lookup lists.
            if (IsSelfAllottee)
            {
                return this.HomeAllotmentSelfDetailedContract;
            }
            else
            {
                return this.HomeAllotmentAllotteeItems;
            }
            #endregion
        }

        /// <summary>
        /// content is not read and no stored state changes. A later HomeAllotments call still
        /// returns the single original entry.
        /// </summary>
        public async Task<HomeAllotmentAddResultContract> AddAllottee(HomeAllotmentAddModel content)
        {
            await Task.Delay(500);

            return this.HomeAllotmentAddResultContract;
        }

        /// <summary>
        /// The method is not async, so the exception is thrown at the moment of the call rather
        /// than stored in a returned task. Callers hit it before any await completes.
        /// </summary>
        public Task<HomeAllotmentDeleteResultContract> DeleteAllottee(string Username, int allotteeID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Like DeleteAllottee, this throws synchronously for any model, including null.
        /// </summary>
        public Task<HomeAllotmentUpdateResultContract> UpdateAllottee(HomeAllotmentUpdateModel content)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This throws synchronously for every username and ID. Allottee items are only available
        /// through GetAllotteeItemsWithoutAllotteeID.
        /// </summary>
        public Task<HomeAllotmentAllotteeItemContract> GetAllotteeItemsWithAllotteeID(string Username, int allotteeID)
        {
            throw new NotSupportedException();
        }
    }
}
