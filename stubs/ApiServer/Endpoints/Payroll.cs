// Stands in for the company's back end: payslips, home allotment, provident fund, social security, tax reports, bank account and remittance status.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.HomeAllotment;
using MelviRix.APIService.Contracts.HomeAllotment.AddHomeAllottee;
using MelviRix.APIService.Contracts.HomeAllotment.ManageHomeAllotment;
using MelviRix.APIService.Contracts.ProvidentFund;
using MelviRix.APIService.Contracts.RemittanceStatus;
using MelviRix.APIService.Contracts.SocialSecurityPayments;
using MelviRix.APIService.Contracts.TaxReport;
using MelviRix.Entities.Models.HomeAllotment;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    /// <summary>A month's payslip; Items are its lines (wages, allowances, deductions as negatives).</summary>
    public class Payslip
    {
        public int PayslipFileId { get; set; }
        public string Username { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public string VesselName { get; set; }
        public string RankName { get; set; }
        public string Currency { get; set; }
        public Dictionary<string, decimal> Items { get; set; } = new Dictionary<string, decimal>();
        public bool Seen { get; set; }
    }

    public class TaxReport
    {
        public int TaxReportId { get; set; }
        public string Username { get; set; }
        public string Title { get; set; }
        public int Year { get; set; }
        public decimal Income { get; set; }
        public decimal TaxWithheld { get; set; }
    }

    /// <summary>A social security payment made for a service; its file is SeafarerDocumentId's.</summary>
    public class SocialSecurityPayment : SSPaymentContract
    {
        public string Username { get; set; }
        public decimal Amount { get; set; }
    }

    public class PensionFund
    {
        public string Username { get; set; }
        public bool IsMember { get; set; }
        public bool IsPaid { get; set; }
        public DateTime? BalanceAsOf { get; set; }
        /// <summary>Contributions by year.</summary>
        public Dictionary<int, decimal> Contributions { get; set; } = new Dictionary<int, decimal>();
        public decimal Earnings { get; set; }
    }

    /// <summary>A wage remittance of a type (OSMCMLTD, FINALPAY, HOMEALLOTMENT, JCA_RB_SP, MPO).</summary>
    public class Remittance
    {
        public string SeafarerNo { get; set; }
        public string Type { get; set; }
        public string CrewWage { get; set; }
        public DateTime CreditedOn { get; set; }
    }

    public partial class Store
    {
        public List<Payslip> Payslips { get; set; } = new List<Payslip>();
        public List<HomeAllotmentUpdateModel> HomeAllotments { get; set; } = new List<HomeAllotmentUpdateModel>();
        public List<PensionFund> PensionFunds { get; set; } = new List<PensionFund>();
        public List<SocialSecurityPayment> SocialSecurityPayments { get; set; } = new List<SocialSecurityPayment>();
        public List<TaxReport> TaxReports { get; set; } = new List<TaxReport>();
        public List<BankAccountDetailContract> BankAccounts { get; set; } = new List<BankAccountDetailContract>();
        public List<Remittance> Remittances { get; set; } = new List<Remittance>();
        /// <summary>What the app appends to a remittance message before hashing it.</summary>
        public string RemittanceSalt { get; set; }
    }

    public static class Payroll
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static void Map(WebApplication app, Store store)
        {
            // The token's user's payslips by year, the latest first.
            app.Serve(store, "api/PayslipList", true, c => Api.Ok(new PayslipsContract
            {
                PayslipYears = store.Payslips.Where(p => p.Username == c.User.Username)
                    .GroupBy(p => p.Year).OrderByDescending(g => g.Key)
                    .Select(g => new PayslipYear
                    {
                        Year = g.Key,
                        PayslipMonths = g.OrderByDescending(p => p.Month).Select(p => new PayslipMonth { Year = p.Year, Month = p.Month, VesselName = p.VesselName, PayslipFileId = p.PayslipFileId }).ToList()
                    }).ToList()
            }));

            app.Serve(store, "api/payslip", true, c =>
            {
                var payslip = store.Payslips.FirstOrDefault(p => p.Username == c.User.Username && p.PayslipFileId.ToString() == c.Query("payslipfileid"));
                if (payslip != null && !c.TokenInHeader)
                {
                    payslip.Seen = true;
                }
                return Api.File(c, new PayslipCheckContract { payslipCheck = payslip != null }, "payslip", payslip == null ? null : (Func<string[]>)(() => PayslipLines(store, c.User, payslip)));
            });

            // A bare array of the token's user's allottees; its items carry no StatusCode.
            app.Serve(store, "api/HomeAllotmentList", true, c => Api.Bare(store.HomeAllotments.Where(a => a.Username == c.User.Username).OrderBy(a => a.Order)
                .Select(a => new HomeAllotmentSummaryContract
                {
                    ID = a.SeafarerHomeAllotmentId ?? 0,
                    FirstName = a.FirstName,
                    LastName = a.LastName,
                    Description = store.FamilyRelationships.FirstOrDefault(r => r.FamilyRelationshipID == a.RelationId)?.FamilyRelationship,
                    PaymentMode = a.PaymentMode,
                    AmountBreakdown = a.AmountBreakdown ?? 0,
                    Order = a.Order
                })));

            // Body {allotteeID}: one allottee with the lists its form offers, or the lists alone
            // for a new one. The three contracts the client reads this into name the phone and
            // account fields differently, so both names are sent.
            app.Serve(store, "api/HomeAllotment", true, c =>
            {
                var id = c.Int("allotteeID");
                var allottee = store.HomeAllotments.FirstOrDefault(a => a.Username == c.User.Username && a.SeafarerHomeAllotmentId == id);
                if (id != null && allottee == null)
                {
                    return Api.Status(102, "No such allottee");
                }
                allottee = allottee ?? new HomeAllotmentUpdateModel { Username = c.User.Username };
                var detail = JObject.FromObject(Api.Ok(new HomeAllotmentDetailedContract
                {
                    ID = allottee.SeafarerHomeAllotmentId ?? 0,
                    Username = allottee.Username,
                    IsSelfAllotee = allottee.IsSelfAllotee,
                    FamilyRelationshipID = allottee.RelationId ?? 0,
                    LastName = allottee.LastName,
                    FirstName = allottee.FirstName,
                    MiddleName = allottee.Middlename,
                    PhoneCountryId = allottee.UserPhoneCountryId,
                    MobilePhoneCountryId = allottee.UserMobilePhoneCountryId,
                    PhoneNumber = allottee.Phone,
                    MobileNumber = allottee.MobilePhone,
                    StreetAddress = allottee.StreetAddress,
                    City = allottee.City,
                    ZipCode = allottee.ZipCode,
                    CountryId = allottee.CountryId,
                    PaymentMode = allottee.PaymentMode,
                    BankId = allottee.BankId,
                    AccountNumber = allottee.AccountNo,
                    AmountBreakdown = allottee.AmountBreakdown,
                    Order = allottee.SeafarerHomeAllotmentId == null ? (int?)null : allottee.Order,
                    FamilyRelationships = store.FamilyRelationships,
                    Countries = store.Countries,
                    Banks = store.Banks,
                    Currencies = store.Currencies
                }));
                detail["PhoneNumber"] = allottee.Phone;
                detail["MobileNumber"] = allottee.MobilePhone;
                detail["AccountNumber"] = allottee.AccountNo;
                return detail;
            });

            // Adds an allottee (no SeafarerHomeAllotmentId) or changes one of the token's user's.
            app.Serve(store, "api/UpdateHomeAllotment", true, c =>
            {
                var model = c.As<HomeAllotmentUpdateModel>();
                if (string.IsNullOrWhiteSpace(model.FirstName) || string.IsNullOrWhiteSpace(model.LastName) || model.AmountBreakdown == null || model.AmountBreakdown <= 0)
                {
                    return Api.Status(1, "Name and a positive amount are needed");
                }
                model.Username = c.User.Username;
                if (model.SeafarerHomeAllotmentId == null || model.SeafarerHomeAllotmentId == 0)
                {
                    model.SeafarerHomeAllotmentId = store.HomeAllotments.Select(a => a.SeafarerHomeAllotmentId ?? 0).DefaultIfEmpty().Max() + 1;
                    if (model.Order == 0)
                    {
                        model.Order = store.HomeAllotments.Count(a => a.Username == c.User.Username) + 1;
                    }
                    store.HomeAllotments.Add(model);
                    return Api.Ok(new HomeAllotmentAddResultContract());
                }
                int index = store.HomeAllotments.FindIndex(a => a.Username == c.User.Username && a.SeafarerHomeAllotmentId == model.SeafarerHomeAllotmentId);
                if (index < 0)
                {
                    return Api.Status(102, "No such allottee");
                }
                store.HomeAllotments[index] = model;
                return Api.Ok(new HomeAllotmentUpdateResultContract());
            });

            app.Serve(store, "api/DeleteHomeAllotment", true, c =>
            {
                var id = c.Int("allotteeID");
                int removed = store.HomeAllotments.RemoveAll(a => a.Username == c.User.Username && a.SeafarerHomeAllotmentId == id);
                return removed == 0 ? Api.Status(102, "No such allottee") : Api.Ok(new HomeAllotmentDeleteResultContract());
            });

            // The fund summary; its booklet is the documents host's statement of the latest year.
            app.Serve(store, "api/SeafarerPensionFund", true, c =>
            {
                var fund = store.PensionFunds.FirstOrDefault(f => f.Username == c.User.Username);
                if (fund == null)
                {
                    return new PensionFundContract { IsMember = false, StatusCode = 0, Message = "Not a member" };
                }
                var total = fund.Contributions.Values.Sum();
                var baseAddress = $"{c.Http.Request.Scheme}://{c.Http.Request.Host}/";
                return Api.Ok(new PensionFundContract
                {
                    TotalContribution = total.ToString("N2", Invariant),
                    TotalFund = (total + fund.Earnings).ToString("N2", Invariant),
                    BalanceAsOf = fund.BalanceAsOf,
                    IsMember = fund.IsMember,
                    IsPaid = fund.IsPaid,
                    BookletURL = fund.Contributions.Count == 0 ? null : $"{baseAddress}api/SOLTAZOPensionFundSOA?year={fund.Contributions.Keys.Max()}"
                });
            });

            // A bare array of the years with a statement.
            app.Serve(store, "api/SOLTAZOPensionFundSOAList", true, c =>
                store.PensionFunds.Where(f => f.Username == c.User.Username).SelectMany(f => f.Contributions.Keys).OrderByDescending(y => y).ToList());

            app.Serve(store, "api/SOLTAZOPensionFundSOA", true, c =>
            {
                var fund = store.PensionFunds.FirstOrDefault(f => f.Username == c.User.Username);
                int.TryParse(c.Query("year"), out var year);
                bool found = fund != null && fund.Contributions.ContainsKey(year);
                return Api.File(c, new CheckDocumentAvailabilityContract { CheckDocumentAvailability = found }, $"statement-{year}", !found ? null : (Func<string[]>)(() => new[]
                {
                    "Provident fund - statement of account " + year,
                    $"{c.User.FirstName} {c.User.LastName}, seafarer {c.User.SeafarerNo}",
                    "Contribution in " + year + ": " + fund.Contributions[year].ToString("N2", Invariant),
                    "Contributions to date: " + fund.Contributions.Where(x => x.Key <= year).Sum(x => x.Value).ToString("N2", Invariant)
                }));
            });

            app.Serve(store, "api/HasSSPayments", true, c => Api.Ok(new HasSSPaymentsContract
            {
                HasSSPayments = store.SocialSecurityPayments.Any(p => p.Username == c.User.Username)
            }));

            app.Serve(store, "api/SSPaymentsList", true, c => Api.Ok(new SocialSecurityPaymentContract
            {
                DocCode = "SSP",
                SSPayments = store.SocialSecurityPayments.Where(p => p.Username == c.User.Username).OrderByDescending(p => p.PaymentPeriodFrom)
                    .Select(p => new SSPaymentContract
                    {
                        ServiceId = p.ServiceId,
                        SeafarerFileId = p.SeafarerFileId,
                        SeafarerDocumentId = p.SeafarerDocumentId,
                        VesselName = p.VesselName,
                        RankName = p.RankName,
                        PaymentPeriodFrom = p.PaymentPeriodFrom,
                        PaymentPeriodTo = p.PaymentPeriodTo
                    }).ToList()
            }));

            // The client's check reads text: "File not found" when there is none, anything
            // without "100" in it when there is one.
            app.Serve(store, "api/SSPaymentPDF", true, c =>
            {
                var payment = store.SocialSecurityPayments.FirstOrDefault(p => p.Username == c.User.Username && p.SeafarerDocumentId?.ToString() == c.Query("sfdocid"));
                if (payment == null)
                {
                    return "File not found";
                }
                return Api.File(c, new CheckSSPAvailabilityContract { CheckSSPAvailability = true }, "social-security", () => new[]
                {
                    "Social security payment",
                    $"{c.User.FirstName} {c.User.LastName}, seafarer {c.User.SeafarerNo}",
                    $"{payment.VesselName}, {payment.RankName}",
                    $"Period {payment.PaymentPeriodFrom:yyyy-MM-dd} to {payment.PaymentPeriodTo:yyyy-MM-dd}",
                    "Amount paid: " + payment.Amount.ToString("N2", Invariant)
                });
            });

            // A bare array; its items carry no StatusCode.
            app.Serve(store, "api/TaxReportList", true, c => Api.Bare(store.TaxReports.Where(t => t.Username == c.User.Username).OrderByDescending(t => t.Year)
                .Select(t => new TaxContract { TaxReportId = t.TaxReportId, Title = t.Title, Year = t.Year })));

            app.Serve(store, "api/TaxReportPDF", true, c =>
            {
                var report = store.TaxReports.FirstOrDefault(t => t.Username == c.User.Username && t.TaxReportId.ToString() == c.Query("taxreportid"));
                return Api.File(c, new CheckTaxReportAvailabilityContract { CheckTaxReportAvailability = report != null }, "tax-report", report == null ? null : (Func<string[]>)(() => new[]
                {
                    report.Title,
                    $"{c.User.FirstName} {c.User.LastName}, seafarer {c.User.SeafarerNo}",
                    "Income: " + report.Income.ToString("N2", Invariant),
                    "Tax withheld: " + report.TaxWithheld.ToString("N2", Invariant)
                }));
            });

            app.Serve(store, "api/SeafarerBankAccount", true, c =>
            {
                var account = store.BankAccounts.FirstOrDefault(a => a.Username == c.User.Username);
                return account == null ? new BankAccountDetailContract { Username = c.User.Username, StatusCode = 102, Message = "No bank account" } : Api.Ok(account);
            });

            // Body EditBankAccountDetailContract: the token's user's account, made when missing.
            app.Serve(store, "api/UpdateSeafarerBankAccount", true, c =>
            {
                var edit = c.As<EditBankAccountDetailContract>();
                var bank = store.Banks.FirstOrDefault(b => b.BankId == edit.BankId);
                if (bank == null || string.IsNullOrWhiteSpace(edit.AccountNumber))
                {
                    return new BankAccountDetailContract { StatusCode = 1, Message = "A bank and an account number are needed" };
                }
                var account = store.BankAccounts.FirstOrDefault(a => a.Username == c.User.Username);
                if (account == null)
                {
                    account = new BankAccountDetailContract { Username = c.User.Username, SeafarerBankAccountId = store.BankAccounts.Select(a => a.SeafarerBankAccountId ?? 0).DefaultIfEmpty().Max() + 1 };
                    store.BankAccounts.Add(account);
                }
                account.BankId = bank.BankId;
                account.BankName = bank.BankName;
                account.CurrencyId = edit.CurrencyId ?? account.CurrencyId;
                account.AccountNumber = edit.AccountNumber.Trim();
                return Api.Ok(account);
            });

            // GET {SHA256 of the message and the salt, upper hex}?msg={TYPE} {SeafarerID}-mobile,
            // sent without a token: the hash vouches for the message.
            app.Serve(store, "{hash:regex(^[0-9A-Fa-f]{{64}}$)}", false, c =>
            {
                var message = c.Query("msg") ?? string.Empty;
                var signed = message.EndsWith("-mobile") ? message.Substring(0, message.Length - 7) : string.Empty;
                var parts = signed.Split(' ');
                var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(signed + store.RemittanceSalt)));
                if (parts.Length != 2 || !string.Equals(hash, (string)c.Http.Request.RouteValues["hash"], StringComparison.OrdinalIgnoreCase))
                {
                    return new RemittanceStatusContract { StatusCode = 1, Message = "Message not signed" };
                }
                var remittance = store.Remittances.Where(r => r.Type == parts[0] && r.SeafarerNo == parts[1]).OrderByDescending(r => r.CreditedOn).FirstOrDefault();
                return Api.Ok(new RemittanceStatusContract
                {
                    StatusList = remittance == null ? new StatusContract() : new StatusContract { CrewWage = remittance.CrewWage, CreditedOn = remittance.CreditedOn, Message1 = $"{remittance.Type} credited on {remittance.CreditedOn:MMMM d, yyyy}" }
                });
            });
        }

        static string[] PayslipLines(Store store, User user, Payslip payslip)
        {
            var lines = new List<string>
            {
                $"Payslip {new DateTime(payslip.Year, payslip.Month, 1):MMMM yyyy}",
                $"{user.FirstName} {user.LastName}, seafarer {user.SeafarerNo}",
                $"{payslip.RankName}, {payslip.VesselName}",
                string.Empty
            };
            lines.AddRange(payslip.Items.Select(i => $"{i.Key}: {i.Value.ToString("N2", Invariant)} {payslip.Currency}"));
            lines.Add(string.Empty);
            lines.Add($"Net pay: {payslip.Items.Values.Sum().ToString("N2", Invariant)} {payslip.Currency}");
            return lines.ToArray();
        }
    }
}
