// Stands in for the company's back end: its records, kept in memory and loaded at start from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.CalendarAppointment;
using MelviRix.APIService.Contracts.CommonContracts;
using MelviRix.APIService.Contracts.CommonContracts.Bank;
using MelviRix.APIService.Contracts.CommonContracts.Certificate;
using MelviRix.APIService.Contracts.CommonContracts.Companies;
using MelviRix.APIService.Contracts.CommonContracts.Currency;
using MelviRix.APIService.Contracts.CommonContracts.Flags;
using MelviRix.APIService.Contracts.CommonContracts.OnShoreExperienceCategory;
using MelviRix.APIService.Contracts.CommonContracts.PersonalIDTypes;
using MelviRix.APIService.Contracts.CommonContracts.Rank;
using MelviRix.APIService.Contracts.CommonContracts.VesselEngines;
using MelviRix.APIService.Contracts.CommonContracts.Vessels;
using MelviRix.APIService.Contracts.CommonContracts.VesselTypes;
using MelviRix.APIService.Contracts.CommonContracts.Experience;
using MelviRix.APIService.Contracts.Document;
using MelviRix.APIService.Contracts.Institution;
using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    /// <summary>A user of the app: a seafarer or an applicant.</summary>
    public partial class User
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>"Seafarer" or "Applicant", as login's Position.</summary>
        public string Position { get; set; }
        public string SeafarerNo { get; set; }
        public int? ApplicantNo { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        /// <summary>Digits without the dial code of its country, as the contact and activation pages send and read it.</summary>
        public string MobileNumber { get; set; }
        public int? MobileNumberCountryId { get; set; }
        /// <summary>Nationality.</summary>
        public int? CountryId { get; set; }
        public DateTime? Birthdate { get; set; }
        public string BirthPlace { get; set; }
        public string Sex { get; set; }
        public int? MaritalStatusId { get; set; }
        public int? CompanyId { get; set; }
        public bool Activated { get; set; }
        public bool Deactivated { get; set; }
        public string Pin { get; set; }
        public string Device { get; set; }
        public ProfilePictureContract Picture { get; set; }
        /// <summary>The offices want the user to confirm the contacts and address (api/ForceUpdateContact).</summary>
        public bool MustUpdateContacts { get; set; }
        public List<MobileUserDevicesEntity> Devices { get; set; } = new List<MobileUserDevicesEntity>();
    }

    /// <summary>An airport and the country it is in (the reply's AirportContract has no country).</summary>
    public class Airport
    {
        public int? CountryId { get; set; }
        public int? AirportId { get; set; }
        public string AirportName { get; set; }
    }

    /// <summary>
    /// Someone at the company's offices a user can write to; Feedback holds the configuration keys
    /// (FeedbackPayroll, FeedbackSupport) whose feedback this person takes.
    /// </summary>
    public class Staff
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public List<string> Feedback { get; set; } = new List<string>();
    }

    public class MinimumVersions
    {
        public string android { get; set; }
        public string ios { get; set; }
    }

    /// <summary>
    /// The whole state; each area's file adds the records of its own (a part of this class). Lists of lookups are held in the client's own contract types, in the JSON
    /// shape the client reads; seed.json uses the same names.
    /// </summary>
    public partial class Store
    {
        public MinimumVersions MinimumVersions { get; set; } = new MinimumVersions();
        public List<User> Users { get; set; } = new List<User>();
        public List<Staff> Staff { get; set; } = new List<Staff>();

        public List<CountryContract> Countries { get; set; } = new List<CountryContract>();
        public List<RankContract> Ranks { get; set; } = new List<RankContract>();
        public List<FlagContract> Flags { get; set; } = new List<FlagContract>();
        public List<VesselTypeContract> VesselTypes { get; set; } = new List<VesselTypeContract>();
        public List<VesselEngineContract> VesselEngines { get; set; } = new List<VesselEngineContract>();
        public List<VesselContract> Vessels { get; set; } = new List<VesselContract>();
        public List<CompanyContract> Companies { get; set; } = new List<CompanyContract>();
        public List<MaritalStatusContract> MaritalStatuses { get; set; } = new List<MaritalStatusContract>();
        public List<SexContract> Sexes { get; set; } = new List<SexContract>();
        public List<CurrencyContract> Currencies { get; set; } = new List<CurrencyContract>();
        public List<BankContract> Banks { get; set; } = new List<BankContract>();
        /// <summary>Offices with the time they open (the calendar reads it).</summary>
        public List<ResultContract> Offices { get; set; } = new List<ResultContract>();
        public List<InstitutionContract> Institutions { get; set; } = new List<InstitutionContract>();
        public List<Airport> Airports { get; set; } = new List<Airport>();
        /// <summary>The document types an applicant can file (DocumentTypeID, Description, TypeCode).</summary>
        public List<DocumentContract> DocumentTypes { get; set; } = new List<DocumentContract>();
        /// <summary>
        /// The documents by type (DocumentID, DocumentName, DocumentTypeID). The certificates are
        /// the documents of type 4, the type the highest-certificate page asks for.
        /// </summary>
        public List<DocumentContract> Documents { get; set; } = new List<DocumentContract>();
        public List<OnShoreCategoryContract> OnShoreCategories { get; set; } = new List<OnShoreCategoryContract>();
        public List<FamilyRelationshipContract> FamilyRelationships { get; set; } = new List<FamilyRelationshipContract>();
        public List<PersonalIDTypeContract> SeafarerIdTypes { get; set; } = new List<PersonalIDTypeContract>();
        public List<ExperienceContract> Experiences { get; set; } = new List<ExperienceContract>();
        /// <summary>The announcements' photos and videos by file name (the bodies name them /media/NAME).</summary>
        public Dictionary<string, byte[]> Media { get; set; } = new Dictionary<string, byte[]>();

        /// <summary>Tokens handed out, each with the user name it belongs to.</summary>
        [JsonIgnore]
        public Dictionary<string, string> Tokens { get; } = new Dictionary<string, string>();

        /// <summary>The last code sent by SMS to each user (by user name).</summary>
        [JsonIgnore]
        public Dictionary<string, string> SmsCodes { get; } = new Dictionary<string, string>();

        [JsonIgnore]
        public Random Random { get; } = new Random();

        /// <summary>
        /// The day seed.json was written. Its dates but birth dates are moved forward by the whole
        /// weeks from this day to today, so the data stays as current as it was on that day and each
        /// date keeps its weekday (appointments fall on weekdays, the only days the app lets a user
        /// pick).
        /// </summary>
        public static readonly DateTime SeedWritten = new DateTime(2026, 12, 14);

        /// <summary>The days the seed's dates are moved forward by, fixed when the process starts.</summary>
        public static readonly int SeedDaysMoved = (DateTime.Today - SeedWritten).Days / 7 * 7;

        public static Store Load(string path)
        {
            var seed = JObject.Parse(File.ReadAllText(path));
            foreach (var date in seed.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.Date
                && !string.Equals((v.Parent as JProperty)?.Name, "Birthdate", StringComparison.OrdinalIgnoreCase)))
            {
                date.Value = ((DateTime)date.Value).AddDays(SeedDaysMoved);
            }
            var store = seed.ToObject<Store>();
            // Items of a lookup list are whole contracts; they read as found, not as the client's
            // initial -1.
            foreach (var item in store.LookupItems())
            {
                item.StatusCode = 0;
            }
            return store;
        }

        IEnumerable<BaseContract> LookupItems()
        {
            return Countries.Cast<BaseContract>().Concat(Ranks).Concat(Flags).Concat(VesselTypes).Concat(VesselEngines)
                .Concat(Vessels).Concat(Companies).Concat(MaritalStatuses).Concat(Sexes).Concat(Currencies)
                .Concat(Institutions).Concat(DocumentTypes).Concat(Documents).Concat(OnShoreCategories)
                .Concat(SeafarerIdTypes).Concat(Experiences);
        }

        /// <summary>
        /// The user an identifier names: the user name, e-mail, mobile number (dial code first, as
        /// the login page sends it, with or without '+'), seafarer number or applicant number.
        /// </summary>
        public User Find(string identifier)
        {
            if (string.IsNullOrWhiteSpace(identifier))
            {
                return null;
            }
            var id = identifier.Trim();
            var digits = id.TrimStart('+');
            return Users.FirstOrDefault(u => string.Equals(u.Username, id, StringComparison.OrdinalIgnoreCase))
                ?? Users.FirstOrDefault(u => string.Equals(u.Email, id, StringComparison.OrdinalIgnoreCase))
                ?? Users.FirstOrDefault(u => u.SeafarerNo == id || (u.ApplicantNo.HasValue && u.ApplicantNo.ToString() == id))
                ?? Users.FirstOrDefault(u => u.MobileNumber != null && Dialled(u) == digits);
        }

        public User UserOf(string token)
        {
            return token != null && Tokens.TryGetValue(token, out var name) ? Users.FirstOrDefault(u => u.Username == name) : null;
        }

        public string NewToken(User user)
        {
            var token = Guid.NewGuid().ToString("N");
            Tokens[token] = user.Username;
            return token;
        }

        /// <summary>The full name of a user or of someone at the offices.</summary>
        public string NameOf(string username)
        {
            var user = Users.FirstOrDefault(u => u.Username == username);
            if (user != null)
            {
                return $"{user.FirstName} {user.LastName}";
            }
            var staff = Staff.FirstOrDefault(x => x.Username == username);
            return staff != null ? $"{staff.FirstName} {staff.LastName}" : username;
        }

        /// <summary>The certificates: the documents of type 4.</summary>
        public List<CertificateContract> Certificates() => Documents.Where(d => d.DocumentTypeId == 4)
            .Select(d => new CertificateContract { CertificateId = d.DocumentId, CertificateName = d.DocumentTitle, StatusCode = 0 }).ToList();

        public CountryContract Country(int? countryId) => Countries.FirstOrDefault(c => c.CountryId == countryId);

        /// <summary>A user's mobile as dialled: the dial code of its country, then the number as the app keeps it.</summary>
        public string Dialled(User user) => Dialled(user.MobileNumber, user.MobileNumberCountryId);

        /// <summary>
        /// A number as dialled: the dial code of the country followed by the digits, once (the next
        /// of kin add page sends some numbers with the code, the edit page without).
        /// </summary>
        public string Dialled(string number, int? countryId)
        {
            var digits = number?.Trim().TrimStart('+');
            var dial = Country(countryId)?.DialCode?.ToString() ?? string.Empty;
            return string.IsNullOrEmpty(digits) || digits.StartsWith(dial) ? digits : dial + digits;
        }

        /// <summary>
        /// Sends a six-digit code to the user's mobile. The SMS gateway is a device this server
        /// can't reach, so the message goes to the console and the code is kept here.
        /// </summary>
        public string SendSms(User user)
        {
            var code = Random.Next(0, 1000000).ToString("D6");
            SmsCodes[user.Username] = code;
            Console.WriteLine($"SMS to +{Dialled(user)}: your one-time code is {code}");
            return code;
        }
    }
}
