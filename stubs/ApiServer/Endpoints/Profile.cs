// Stands in for the company's back end: the seafarer's and applicant's profile, contacts, address, next of kin, personal IDs and picture.
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.Applicant.ApplicantOtherInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.APIService.Contracts.CommonContracts;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.APIService.Contracts.SeafarerProfile.ContactInformation;
using MelviRix.APIService.Contracts.SeafarerProfile.NextOfKin;
using MelviRix.APIService.Contracts.SeafarerProfile.PersonalID;
using MelviRix.Entities;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantAddressInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantContactInformation;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Entities.Models.PersonalID;
using MelviRix.Entities.SeafarerProfile;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public partial class User
    {
        public string SocialSecurity { get; set; }
        /// <summary>Contacts; a seafarer's Email1 and MobilePhone1 are its e-mail and mobile.</summary>
        public ContactContract Contact { get; set; } = new ContactContract();
        public EditAddressInformationContract Address { get; set; } = new EditAddressInformationContract();
        /// <summary>Next of kin, each with its NextOfKinID and Order.</summary>
        public List<NextOfKinEditContract> NextOfKins { get; set; } = new List<NextOfKinEditContract>();
        public List<PersonalIDContract> PersonalIds { get; set; } = new List<PersonalIDContract>();
        /// <summary>An applicant's target ranks, experience, availability and highest certificate.</summary>
        public UpdateApplicantOtherInformationEntity Other { get; set; } = new UpdateApplicantOtherInformationEntity();
    }

    public static class Profile
    {
        public static void Map(WebApplication app, Store store)
        {
            // Plain true when the offices want the token's user to confirm contacts and address.
            app.Serve(store, "api/ForceUpdateContact", true, c => Raw.Text(c.User.MustUpdateContacts ? "true" : "false"));

            app.Serve(store, "api/SeafarerPersonalDetails", true, c => General(store, c.User));
            app.Serve(store, "api/GetApplicantBasicInfo", true, c => General(store, c.User));

            // The same details, the social security number under SSID.
            app.Serve(store, "api/v1/GetUserProfile/{userID}", true, c =>
            {
                var profile = JObject.FromObject(General(store, c.User));
                profile["SSID"] = profile["SocialSecurity"];
                profile.Remove("SocialSecurity");
                return profile;
            });

            // Body UpdateGeneralInfoEntity (seafarer) or its applicant subset.
            app.Serve(store, "api/UpdateSeafarerPersonalDetails", true, c => UpdateGeneral(store, c));
            app.Serve(store, "api/UpdateApplicantBasicInfo", true, c => UpdateGeneral(store, c));

            app.Serve(store, "api/SeafarerContactInformation", true, c =>
            {
                var contact = c.User.Contact;
                contact.Email1 = c.User.Email;
                contact.MobilePhone1 = c.User.MobileNumber;
                contact.UserMobileCountryIdMobilePhone1 = c.User.MobileNumberCountryId;
                return Api.Ok(contact);
            });

            // Body UpdateContactInfoEntity; 10 when another user has the e-mail.
            app.Serve(store, "api/UpdateSeafarerContacts", true, c =>
            {
                var update = c.As<UpdateContactInfoEntity>();
                if (string.IsNullOrWhiteSpace(update.Email1) || string.IsNullOrWhiteSpace(update.MobilePhone1))
                {
                    return new UpdateContactInformationResultContract { StatusCode = 1, Message = "E-mail and mobile are needed" };
                }
                if (EmailTaken(store, c.User, update.Email1))
                {
                    return new UpdateContactInformationResultContract { StatusCode = 10, Message = "E-mail already in use" };
                }
                c.User.Email = update.Email1.Trim();
                c.User.MobileNumber = update.MobilePhone1.Trim().TrimStart('+');
                c.User.MobileNumberCountryId = update.MobilePhone1CountryId;
                c.User.Contact = new ContactContract
                {
                    SeafarerContactId = c.User.Id,
                    Email2 = update.Email2,
                    Phone1 = update.Phone1,
                    Phone2 = update.Phone2,
                    MobilePhone2 = update.MobilePhone2,
                    SkypeId = update.SkypeId,
                    UserMobileCountryIdPhone1 = update.Phone1CountryId,
                    UserMobileCountryIdPhone2 = update.Phone2CountryId,
                    UserMobileCountryIdMobilePhone2 = update.MobilePhone2CountryId
                };
                c.User.MustUpdateContacts = false;
                return Api.Ok(new UpdateContactInformationResultContract());
            });

            // The address with the countries and the airports of its country.
            app.Serve(store, "api/SeafarerAddress", true, c =>
            {
                var a = c.User.Address;
                return Api.Ok(new AddressInformationContract
                {
                    Username = c.User.Username,
                    SeafarerContactId = c.User.Id,
                    StreetAddress = a.StreetAddress,
                    City = a.City,
                    ZipCode = a.ZipCode,
                    Municipality = a.Municipality,
                    CountryId = a.CountryId,
                    ClosestairportId = a.ClosestairportId,
                    ClosestairportCountryId = a.ClosestairportCountryId,
                    AlternateairportId = a.AlternateairportId,
                    AlternateairportCountryId = a.AlternateairportCountryId,
                    Countries = store.Countries,
                    ClosestAirports = Airports(store, a.ClosestairportCountryId ?? a.CountryId),
                    AlternateAirports = Airports(store, a.AlternateairportCountryId ?? a.CountryId)
                });
            });

            // Body EditAddressInformationContract.
            app.Serve(store, "api/UpdateSeafarerAddress", true, c =>
            {
                var address = c.As<EditAddressInformationContract>();
                if (string.IsNullOrWhiteSpace(address.StreetAddress) || string.IsNullOrWhiteSpace(address.City) || store.Country(address.CountryId) == null)
                {
                    return new EditAddressInformationContractResult { StatusCode = 1, Message = "Street, city and country are needed" };
                }
                address.Username = c.User.Username;
                address.SeafarerContactId = c.User.Id;
                address.StatusCode = 0;
                address.Message = null;
                c.User.Address = address;
                c.User.MustUpdateContacts = false;
                return Api.Ok(new EditAddressInformationContractResult());
            });

            // Body {UserName, IsNew}: the next of kin, in their order, with the form's lists.
            app.Serve(store, "api/NextOfKin", true, c => Api.Ok(new NextOfKinRootContract
            {
                NextOfKins = c.User.NextOfKins.OrderBy(n => n.Order).Select(n => new NextOfKinContract
                {
                    ID = n.NextOfKinID ?? 0,
                    NextOfKinID = n.NextOfKinID,
                    FirstName = n.Firstname,
                    MiddleName = n.Middlename,
                    LastName = n.Lastname,
                    MaidenName = n.MaidenName,
                    BirthDate = n.BirthDate,
                    Sex = n.Sex,
                    FamilyRelationshipID = n.FamilyRelationshipID ?? 0,
                    CountryId = n.CountryId ?? 0,
                    Order = n.Order ?? 0,
                    UserTelephoneNumberCountryId = n.UserTelephoneNumberCountryId,
                    UserPhoneNumberCountryId = n.UserPhoneNumberCountryId,
                    TelephoneNumber = n.Phone,
                    PhoneNumber = n.Mobile,
                    Email = n.Email,
                    StreetAddress = n.StreetAddress,
                    City = n.City,
                    PostalOffice = n.PostOffice,
                    ZipCode = n.ZipCode,
                    IsHealthInsured = n.HasHealthInsurance,
                    isPensionBenificiary = n.IsPensionBeneficiary,
                    StatusCode = 0
                }).ToList(),
                FamilyRelationships = store.FamilyRelationships,
                CountryOptions = store.Countries,
                SexOptions = store.Sexes
            }));

            // Body {NextOfKinId}: one next of kin as the details page shows it.
            app.Serve(store, "api/GetNextOfKinDetails", true, c =>
            {
                var n = c.User.NextOfKins.FirstOrDefault(x => x.NextOfKinID == c.Int("NextOfKinId"));
                if (n == null)
                {
                    return new NextOfKinDetailsContract { StatusCode = 102, Message = "No such next of kin" };
                }
                return Api.Ok(new NextOfKinDetailsContract
                {
                    Firstname = n.Firstname,
                    Middlename = n.Middlename,
                    Lastname = n.Lastname,
                    FamilyRelationship = store.FamilyRelationships.FirstOrDefault(r => r.FamilyRelationshipID == n.FamilyRelationshipID)?.FamilyRelationship,
                    Sex = store.Sexes.FirstOrDefault(x => x.Sex == n.Sex)?.SexName ?? n.Sex,
                    BirthDate = n.BirthDate?.ToString("MMMM d, yyyy"),
                    Phone = n.Phone,
                    Mobile = n.Mobile,
                    Email = n.Email,
                    StreetAddress = n.StreetAddress,
                    City = n.City,
                    Country = store.Country(n.CountryId)?.CountryName,
                    PostOffice = n.PostOffice,
                    ZipCode = n.ZipCode,
                    HasHealthInsurance = n.HasHealthInsurance ? "Yes" : "No",
                    IsPensionBeneficiary = n.IsPensionBeneficiary ? "Yes" : "No"
                });
            });

            // Adds a next of kin (no id) or changes one.
            app.Serve(store, "api/UpdateNoK", true, c =>
            {
                var n = c.As<NextOfKinEditContract>();
                n.NextOfKinID = c.Int("NextOfKinID") ?? c.Int("NexOfKinID");
                if (string.IsNullOrWhiteSpace(n.Firstname) || string.IsNullOrWhiteSpace(n.Lastname) || !store.FamilyRelationships.Any(r => r.FamilyRelationshipID == n.FamilyRelationshipID))
                {
                    return Api.Status(1, "Name and relationship are needed");
                }
                n.Username = c.User.Username;
                n.Mobile = store.Dialled(n.Mobile, n.UserPhoneNumberCountryId);
                n.Phone = store.Dialled(n.Phone, n.UserTelephoneNumberCountryId);
                n.StatusCode = 0;
                n.Message = null;
                if (n.NextOfKinID == null || n.NextOfKinID == 0)
                {
                    n.NextOfKinID = store.Users.SelectMany(u => u.NextOfKins).Select(x => x.NextOfKinID ?? 0).DefaultIfEmpty().Max() + 1;
                    n.Order = n.Order ?? c.User.NextOfKins.Count + 1;
                    c.User.NextOfKins.Add(n);
                    // The added one, as NextOfKinAddContract names its id.
                    var added = JObject.FromObject(Api.Ok(n));
                    added["NexOfKinID"] = n.NextOfKinID;
                    added.Remove("NextOfKinID");
                    return added;
                }
                int index = c.User.NextOfKins.FindIndex(x => x.NextOfKinID == n.NextOfKinID);
                if (index < 0)
                {
                    return Api.Status(102, "No such next of kin");
                }
                n.Order = n.Order ?? c.User.NextOfKins[index].Order;
                c.User.NextOfKins[index] = n;
                return Api.Ok(n);
            });

            // Body {username, nextofkinid}.
            app.Serve(store, "api/DeleteNoK", true, c =>
            {
                var id = c.Int("nextofkinid");
                int removed = c.User.NextOfKins.RemoveAll(x => x.NextOfKinID == id);
                return new NextOfKinDeleteContract { username = c.User.Username, nextofkinid = id?.ToString(), StatusCode = removed == 0 ? 102 : 0, Message = removed == 0 ? "No such next of kin" : "OK" };
            });

            // Body {username, NokOrderPairs:[{NexOfKinID, Order}]}.
            app.Serve(store, "api/UpdateNoKOrder", true, c =>
            {
                var pairs = c.Body.GetValue("NokOrderPairs", StringComparison.OrdinalIgnoreCase) as JArray ?? new JArray();
                foreach (var pair in pairs.OfType<JObject>())
                {
                    var n = c.User.NextOfKins.FirstOrDefault(x => x.NextOfKinID == (int?)pair.GetValue("NexOfKinID", StringComparison.OrdinalIgnoreCase));
                    if (n != null)
                    {
                        n.Order = (int?)pair.GetValue("Order", StringComparison.OrdinalIgnoreCase) ?? n.Order;
                    }
                }
                return Api.Ok(new NextOfKinSortingContract());
            });

            app.Serve(store, "api/SeafarerPersonalIdList", true, c => Api.Ok(new PersonalIDResultContract { PersonalIDs = c.User.PersonalIds }));

            // Body {Username, SeafarerIdNumberId}: one personal ID; 4 (no record) when the token's
            // user has none by that id.
            app.Serve(store, "api/SeafarerPersonalId", true, c =>
            {
                var id = c.User.PersonalIds.FirstOrDefault(x => x.ID == c.Int("SeafarerIdNumberId"));
                return id == null ? Api.Status(4, "No such personal ID") : Api.Ok(id);
            });

            // Body PersonalIDModel: the number of one personal ID; 4 when there is no such ID.
            app.Serve(store, "api/UpdateSeafarerPersonalId", true, c =>
            {
                var update = c.As<PersonalIDModel>();
                var id = c.User.PersonalIds.FirstOrDefault(x => x.ID == update.ID);
                if (id == null)
                {
                    return Api.Status(4, "No such personal ID");
                }
                if (string.IsNullOrWhiteSpace(update.IDNumber))
                {
                    return Api.Status(1, "An ID number is needed");
                }
                id.IDNumber = update.IDNumber.Trim();
                return Api.Ok(new UpdatePersonalIDResultContract());
            });

            app.Serve(store, "api/GetApplicantContact", true, c => Api.Ok(new ApplicantContactContract
            {
                Email = c.User.Email,
                MobilePhone = c.User.MobileNumber,
                MobilePhoneCountryId = c.User.MobileNumberCountryId,
                Phone = c.User.Contact.Phone1,
                PhoneCountryId = c.User.Contact.UserMobileCountryIdPhone1,
                SkypeId = c.User.Contact.SkypeId
            }));

            // Body UpdateApplicantContactEntity; 13 when the e-mail (the applicant's user name) is taken.
            app.Serve(store, "api/UpdateApplicantContactInfo", true, c =>
            {
                var update = c.As<UpdateApplicantContactEntity>();
                if (string.IsNullOrWhiteSpace(update.Email) || string.IsNullOrWhiteSpace(update.MobilePhone))
                {
                    return new UpdateApplicantContactResultContract { StatusCode = 1, Message = "E-mail and mobile are needed" };
                }
                if (EmailTaken(store, c.User, update.Email))
                {
                    return new UpdateApplicantContactResultContract { StatusCode = 13, Message = "E-mail already in use" };
                }
                var email = update.Email.Trim();
                if (c.User.Username == c.User.Email)
                {
                    foreach (var token in store.Tokens.Where(t => t.Value == c.User.Username).Select(t => t.Key).ToList())
                    {
                        store.Tokens[token] = email;
                    }
                    c.User.Username = email;
                }
                c.User.Email = email;
                c.User.MobileNumber = update.MobilePhone.Trim().TrimStart('+');
                c.User.MobileNumberCountryId = update.MobilePhoneCountryId;
                c.User.Contact.Phone1 = update.Phone;
                c.User.Contact.UserMobileCountryIdPhone1 = update.PhoneCountryId;
                c.User.Contact.SkypeId = update.SkypeId;
                return Api.Ok(new UpdateApplicantContactResultContract());
            });

            app.Serve(store, "api/GetApplicantAddress", true, c =>
            {
                var a = c.User.Address;
                return Api.Ok(new ApplicantAddressInformationContract
                {
                    Street = a.StreetAddress,
                    City = a.City,
                    ZipCode = a.ZipCode,
                    CountryId = a.CountryId,
                    AirportId = a.ClosestairportId,
                    AlternateAirportId = a.AlternateairportId,
                    Countries = store.Countries,
                    ClosestAirports = store.Airports.Select(x => new ApplicantAirportEntity { AirportId = x.AirportId, CountryId = x.CountryId, AirportName = x.AirportName }).ToList(),
                    AlternateAirports = store.Airports.Select(x => new ApplicantAirportEntity { AirportId = x.AirportId, CountryId = x.CountryId, AirportName = x.AirportName }).ToList()
                });
            });

            // Body UpdateApplicantAddressInformationEntity.
            app.Serve(store, "api/UpdateApplicantAddress", true, c =>
            {
                var update = c.As<UpdateApplicantAddressInformationEntity>();
                if (string.IsNullOrWhiteSpace(update.City) || store.Country(update.CountryId) == null)
                {
                    return new UpdateApplicantAddressInformationResultContract { StatusCode = 1, Message = "City and country are needed" };
                }
                c.User.Address = new EditAddressInformationContract
                {
                    Username = c.User.Username,
                    StreetAddress = update.StreetAddress,
                    City = update.City,
                    ZipCode = update.ZipCode,
                    CountryId = update.CountryId,
                    ClosestairportId = update.AirportId,
                    ClosestairportCountryId = store.Airports.FirstOrDefault(x => x.AirportId == update.AirportId)?.CountryId,
                    AlternateairportId = update.AlternateAirportId,
                    AlternateairportCountryId = store.Airports.FirstOrDefault(x => x.AirportId == update.AlternateAirportId)?.CountryId
                };
                return Api.Ok(new UpdateApplicantAddressInformationResultContract());
            });

            app.Serve(store, "api/GetApplicantOtherInfo", true, c =>
            {
                var o = c.User.Other;
                return Api.Ok(new ApplicantOtherInformationContract
                {
                    CertificateDocumentId = o.CertificateDocumentId,
                    ExperienceId = o.ExperienceId,
                    TargetRankId1 = o.TargetRankId1,
                    TargetRankId2 = o.TargetRankId2,
                    AvailableFrom = o.AvailableFrom,
                    FirstCOCIssueDate = o.FirstCOCIssueDate,
                    Certificates = store.Certificates(),
                    Ranks = store.Ranks,
                    Experiences = store.Experiences
                });
            });

            // Body UpdateApplicantOtherInformationEntity.
            app.Serve(store, "api/UpdateApplicantOtherInfo", true, c =>
            {
                var update = c.As<UpdateApplicantOtherInformationEntity>();
                if ((update.TargetRankId1 != null && !store.Ranks.Any(r => r.RankId == update.TargetRankId1)) || (update.ExperienceId != null && !store.Experiences.Any(e => e.ExperienceId == update.ExperienceId)))
                {
                    return new UpdateApplicantOtherInformationResultContract { StatusCode = 1, Message = "Unknown rank or experience" };
                }
                c.User.Other = update;
                return Api.Ok(new UpdateApplicantOtherInformationResultContract());
            });

            // The token's user's picture; the manager falls back to api/SeafarerPicture when it
            // has no data.
            app.Serve(store, "api/GetProfilePicture", true, c =>
            {
                var picture = c.User.Picture;
                if (picture?.ImageData == null || picture.ImageData.Length == 0)
                {
                    return new ProfilePictureContract { StatusCode = 102, Message = "No picture" };
                }
                return Api.Ok(new ProfilePictureContract { ImageFilename = picture.ImageFilename, ImageData = picture.ImageData });
            });

            // Body {"ImageFilename":…,"ImageData":base64}: becomes the token's user's picture.
            app.Serve(store, "api/UploadProfilePicture", true, c =>
            {
                var upload = c.As<ProfilePictureContract>();
                if (upload.ImageData == null || upload.ImageData.Length == 0)
                {
                    return new ProfilePictureContract { StatusCode = 1, Message = "No picture data" };
                }
                c.User.Picture = new ProfilePictureContract { ImageFilename = upload.ImageFilename, ImageData = upload.ImageData };
                return Api.Ok(new ProfilePictureContract { ImageFilename = upload.ImageFilename, ImageData = upload.ImageData });
            });

            // The documents host's picture of the token's user, as an image; JSON when there is
            // none (the client then shows its default picture).
            app.Serve(store, "api/SeafarerPicture", true, c =>
            {
                var data = c.User.Picture?.ImageData;
                if (data == null || data.Length == 0)
                {
                    return Api.Status(102, "No picture");
                }
                return new Raw { Bytes = data, ContentType = ImageType(data) };
            });
        }

        static GeneralInfoContract General(Store store, User user) => Api.Ok(new GeneralInfoContract
        {
            FirstName = user.FirstName,
            MiddleName = user.MiddleName,
            LastName = user.LastName,
            Nationality = store.Country(user.CountryId)?.CountryName,
            MaritalStatus = store.MaritalStatuses.FirstOrDefault(m => m.MaritalStatusId == user.MaritalStatusId)?.MaritalStatusName,
            BirthDate = user.Birthdate,
            BirthPlace = user.BirthPlace,
            Sex = user.Sex,
            CountryId = user.CountryId,
            MaritalStatusId = user.MaritalStatusId,
            SSID = user.SocialSecurity,
            Countries = store.Countries,
            MaritalStatuses = store.MaritalStatuses,
            SexOptions = store.Sexes
        });

        static GeneralInfoResultContract UpdateGeneral(Store store, Call c)
        {
            var update = c.As<UpdateGeneralInfoEntity>();
            if (string.IsNullOrWhiteSpace(update.FirstName) || string.IsNullOrWhiteSpace(update.LastName) || store.Country(update.CountryId) == null
                || !store.MaritalStatuses.Any(m => m.MaritalStatusId == update.MaritalStatusId) || !store.Sexes.Any(x => x.Sex == update.Sex))
            {
                return new GeneralInfoResultContract { StatusCode = 1, Message = "Name, nationality, marital status and sex are needed" };
            }
            var user = c.User;
            user.FirstName = update.FirstName.Trim();
            user.MiddleName = update.MiddleName?.Trim();
            user.LastName = update.LastName.Trim();
            user.Birthdate = update.BirthDate;
            user.BirthPlace = update.BirthPlace;
            user.Sex = update.Sex;
            user.CountryId = update.CountryId;
            user.MaritalStatusId = update.MaritalStatusId;
            user.SocialSecurity = update.SocialSecurity;
            return Api.Ok(new GeneralInfoResultContract());
        }

        internal static bool EmailTaken(Store store, User user, string email) =>
            store.Users.Any(u => u != user && string.Equals(u.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));

        static List<AirportContract> Airports(Store store, int? countryId) =>
            store.Airports.Where(x => x.CountryId == countryId).Select(x => new AirportContract { AirportId = x.AirportId, AirportName = x.AirportName }).ToList();

        static string ImageType(byte[] data)
        {
            if (data.Length > 3 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
            {
                return "image/png";
            }
            if (data.Length > 5 && data[0] == (byte)'G' && data[1] == (byte)'I' && data[2] == (byte)'F')
            {
                return "image/gif";
            }
            return "image/jpeg";
        }
    }
}
