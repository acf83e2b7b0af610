/*
 * Wraps a remote home-allotment API behind async methods, each posting a small payload to a fixed
 * relative path through the inherited PostRequestAsync, reading the reply as text and
 * deserializing it with Newtonsoft.Json into a contract. Each method starts from a new, empty
 * result, so it still returns an object when no content comes back. Most methods mark a failed
 * read or parse by setting StatusCode to -1. The self-allottee lookup also calls the injected
 * profile service to fill personal, contact and address fields, and the list call inspects the raw
 * text to tell an error reply from a list.
 */
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.HomeAllotment;
using MelviRix.APIService.Contracts.HomeAllotment.AddHomeAllottee;
using MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment;
using MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment.UpdateHomeAllottee;
using MelviRix.APIService.JsonSetting;
using MelviRix.APIService.ProfileService;
using MelviRix.Entities.Models.HomeAllotment;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;


namespace MelviRix.APIService.PayrollService.HomeAllotmentService
{
   /// <summary>
   /// Adds no connection handling of its own; every request goes through the base class, and this
   /// class only shapes payloads and results.
   /// </summary>
   public class HomeAllotmentApiService: ApiServiceBase, IHomeAllotmentApiService
   {
       /// <summary>
       /// Created once per instance; each deserialization except the one in
       /// GetAllotteeItemsWithAllotteeID asks it for serializer settings.
       /// </summary>
       JsonSettings JsonSetting;

       /// <summary>
       /// The profile service is needed only when GetAllotteeItemsWithoutAllotteeID is asked for a
       /// self-allottee.
       /// </summary>
       public HomeAllotmentApiService(IProfileApiService profileApiService)
       {
           JsonSetting = new JsonSettings();
           _profileApiService = profileApiService;
       }
       IProfileApiService _profileApiService;
       /// <summary>
       /// Returns an empty HomeAllotmentAddResultContract when no content comes back, a parsed one
       /// on success, and the empty one with StatusCode -1 when reading or parsing throws.
       /// </summary>
       public async Task<Contracts.HomeAllotment.AddHomeAllottee.HomeAllotmentAddResultContract> AddAllottee(HomeAllotmentAddModel content)
       {
           HomeAllotmentAddResultContract response = new HomeAllotmentAddResultContract();
           string path = string.Format("api/UpdateHomeAllotment");
           // Copies the model's fields one by one into an anonymous object, so only these members
           // are posted, under these names, whatever else the model holds.
           var postContent = new
           {
               SeafarerHomeAllotmentId = content.SeafarerHomeAllotmentId,
               FirstName= content.FirstName,
               LastName= content.LastName,
               PaymentMode= content.PaymentMode,
               AmountBreakdown= content.AmountBreakdown,
               IsSelfAllotee= content.IsSelfAllotee,
               RelationId=content.RelationId,
               Middlename=content.Middlename,
               Phone=content.Phone,
               MobilePhone=content.MobilePhone,
               StreetAddress=content.StreetAddress,
               City=content.City,
               ZipCode=content.ZipCode,
               CountryId=content.CountryId,
               BankId=content.BankId,
               AccountNo=content.AccountNo,
               Order=content.Order
           };
           // The using block disposes the content after it has been read, and the null check
           // guards against no content, so the method never reads a missing body.
           using (HttpContent httpContent = await base.PostRequestAsync(path,  postContent))
           {
               if (httpContent != null)
               {
                   try
                   {
                       var stringContent = await httpContent.ReadAsStringAsync();
                       response = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeAllotmentAddResultContract>(stringContent, JsonSetting.jsonSerializerSettings());
                   }
                   catch
                   {
                       // The deserialization result was never assigned, so the caller gets the
                       // initially created contract with only StatusCode set.
                       response.StatusCode = -1;
                   }
               }
           }
           return response;
       }

       /// <summary>
       /// Only allotteeID goes into the payload; the reply is parsed the same way as in
       /// AddAllottee, with -1 on a read or parse error.
       /// </summary>
       public async Task<Contracts.HomeAllotment.HomeAllotmentDeleteResultContract> DeleteAllottee(string Username, int allotteeID)
       {
           HomeAllotmentDeleteResultContract response = new HomeAllotmentDeleteResultContract();
           string path = string.Format("api/DeleteHomeAllotment");
           var postContent = new { allotteeID = allotteeID };
           using (HttpContent httpContent = await base.PostRequestAsync(path, postContent))
           {
               if (httpContent != null)
               {
                   try
                   {
                       var stringContent = await httpContent.ReadAsStringAsync();
                       response = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeAllotmentDeleteResultContract>(stringContent, JsonSetting.jsonSerializerSettings());
                   }
                   catch
                   {
                       response.StatusCode = -1;
                   }
               }
           }
           return response;
       }

       /// <summary>
       /// Posts to the same path as the other detail lookups and differs from them only in the
       /// contract type it fills.
       /// </summary>
       public async Task<HomeAllotmentAllotteeItemContract> GetAllotteeItemsWithAllotteeID(string Username, int allotteeID)
       {
           HomeAllotmentAllotteeItemContract response = new HomeAllotmentAllotteeItemContract();
           string path = string.Format("api/HomeAllotment");
           var postContent = new { allotteeID = allotteeID };
           using (HttpContent httpContent = await base.PostRequestAsync(path,  postContent))
           {
               if (httpContent != null)
               {
                   try
                   {
                       var stringContent = await httpContent.ReadAsStringAsync();
                       // No settings are passed here, so Newtonsoft's default settings apply
                       // instead of those from JsonSetting.
                       response = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeAllotmentAllotteeItemContract>(stringContent);
                   }
                   catch
                   {
                       response.StatusCode = -1;
                   }
               }
           }
           return response;

       }

       /// <summary>
       /// The nullable id is posted as is. When IsSelfAllottee is true, the server reply is kept
       /// but its name, country, phone, address and zip fields are replaced by the seafarer's own
       /// profile data.
       /// </summary>
       public async Task<HomeAllotmentSelfDetailedContract> GetAllotteeItemsWithoutAllotteeID(string Username, int? alloteeID, bool IsSelfAllottee)
       {
           HomeAllotmentSelfDetailedContract response = new HomeAllotmentSelfDetailedContract();
           string path = string.Format("api/HomeAllotment");
           var postContent = new { allotteeID = alloteeID };
           using (HttpContent httpContent = await base.PostRequestAsync(path,  postContent))
           {
               if (httpContent != null)
               {
                   try
                   {
                       var stringContent = await httpContent.ReadAsStringAsync();
                       response = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeAllotmentSelfDetailedContract>(stringContent, JsonSetting.jsonSerializerSettings());

                       // Runs only after a successful parse, so profile data is layered on top of
                       // the server's allotment fields rather than replacing the whole contract.
                       if (IsSelfAllottee)
                       {
                           // The three profile calls run one after another, each awaited before
                           // the next starts, and all use the same Username.
                           var generalInformationResult = await _profileApiService.GetSeafarerPesonalDetails(Username, false);
                           var generalInformationA = generalInformationResult;
                           var contactDetailsResult = await _profileApiService.GetSeafarerContactInformation(Username);
                           var contactDetails = contactDetailsResult;
                           var addressDetailsResult = await _profileApiService.GetSeafarerAddressInformation(Username);
                           var addressDetails = addressDetailsResult;

                           response.FirstName = generalInformationA.FirstName;
                           response.MiddleName = generalInformationA.MiddleName;
                           response.LastName = generalInformationA.LastName;
                           
                           response.CountryId = generalInformationA.CountryId;
                           response.PhoneNumber = contactDetails.Phone1;
                           response.MobileNumber = contactDetails.MobilePhone1;
                           response.StreetAddress = addressDetails.StreetAddress;
                           response.City = addressDetails.City;
                           response.ZipCode = addressDetails.ZipCode;
                           generalInformationA = null;
                           contactDetails = null;
                       }
                   }
                   catch
                   {
                       // This catch also covers the profile calls. If one of them throws after the
                       // parse succeeded, the caller gets the server's fields plus whichever
                       // profile fields were already copied, with StatusCode -1.
                       response.StatusCode = -1;
                   }
               }
               
           }
           return response;
       }

       /// <summary>
       /// Same request as the other detail lookups, deserialized into HomeAllotmentDetailedContract
       /// with the shared settings.
       /// </summary>
       public async Task<Contracts.HomeAllotment.HomeAllotmentDetailedContract> HomeAllotmentDetailed(string Username, int alloteeID)
       {
           HomeAllotmentDetailedContract response = new HomeAllotmentDetailedContract();
           string path = string.Format("api/HomeAllotment");
           var postContent = new { allotteeID = alloteeID };
           using (HttpContent httpContent = await base.PostRequestAsync(path,  postContent))
           {
               if (httpContent != null)
               {
                   try
                   {
                       var stringContent =await httpContent.ReadAsStringAsync();
                       response = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeAllotmentDetailedContract>(stringContent, JsonSetting.jsonSerializerSettings());
                   }
                   catch
                   {
                       response.StatusCode = -1;
                   }
               }
           }
           return response;
       }

       /// <summary>
       /// Always returns a list and never null from its own code: empty when there is no content,
       /// when a parse fails or when an error code other than 100 or 401 arrives.
       /// </summary>
       public async Task<List<Contracts.HomeAllotment.HomeAllotmentSummaryContract>> HomeAllotments(string Username)
       {
           List<HomeAllotmentSummaryContract> response = new List<HomeAllotmentSummaryContract>();

           string path = string.Format("api/HomeAllotmentList");
           // The request carries an empty string as its body; the endpoint needs no parameters
           // from this method.
           object postContent = "";

           using (HttpContent httpContent = await base.PostRequestAsync(path, postContent))
           {
               if (httpContent != null)
               {
                   try
                   {
                       var contentResponse = await httpContent.ReadAsStringAsync();
                       // A reply containing the text StatusCode anywhere is treated as a single
                       // error object rather than a list.
                       if (contentResponse.Contains("StatusCode"))
                       {
                           var resultAsJSon = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeAllotmentSummaryContract>(contentResponse);

                           // Example: a reply of {"StatusCode":401} produces a one-element list
                           // holding StatusCode 401 and Message "NG"; a reply with StatusCode 500
                           // matches neither branch and leaves the list empty.
                           if (resultAsJSon.StatusCode == 100)
                           {
                               response.Add(new HomeAllotmentSummaryContract()
                               {
                                   StatusCode = 100,
                                   Message = "NG"
                               });
                           }
                           else if (resultAsJSon.StatusCode == 401)
                           {
                               response.Add(new HomeAllotmentSummaryContract()
                               {
                                   StatusCode = 401,
                                   Message = "NG"
                               });
                           }
                       }
                       else
                       {
                           // Replaces the initial empty list with the parsed one.
                           response = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HomeAllotmentSummaryContract>>(contentResponse, JsonSetting.jsonSerializerSettings());
                       }
                   }
                   catch
                   {
                   }
               }
           }
           return response;

       }

       /// <summary>
       /// Posts the update model itself, not a field-by-field copy, so every member the serializer
       /// writes is sent; the reply handling, including -1 on a read or parse error, matches
       /// AddAllottee.
       /// </summary>
       public async Task<HomeAllotmentUpdateResultContract> UpdateAllottee(HomeAllotmentUpdateModel content)
       {
           HomeAllotmentUpdateResultContract response = new HomeAllotmentUpdateResultContract();
           
           string path = string.Format("api/UpdateHomeAllotment");
           using (HttpContent httpContent = await base.PostRequestAsync(path, content))
           {
               if (httpContent != null)
               {
                   try
                   {
                       var stringContent =await httpContent.ReadAsStringAsync();
                       response = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeAllotmentUpdateResultContract>(stringContent, JsonSetting.jsonSerializerSettings());
                   }
                   catch
                   {
                       response.StatusCode = -1;
                   }
               }
           }
           return response;
       }
   }
}
