// Stands in for the company's back end: appointments at the offices, their transactions, contacts and comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.CalendarAppointment;
using MelviRix.Entities;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>A transaction an office offers (AppointmentOfficeTransactionID), with its modes and reminders.</summary>
    public class OfficeTransaction : CalendarTransactionContract
    {
        public int OfficeID { get; set; }
        public List<CalendarAppointmentTransactionModeContract> Modes { get; set; } = new List<CalendarAppointmentTransactionModeContract>();
        public List<CalendarAppointmentReminderContract> Reminders { get; set; } = new List<CalendarAppointmentReminderContract>();
    }

    /// <summary>Someone at an office of a company who handles some transactions.</summary>
    public class AppointmentContact : CalendarPersonContract
    {
        public int CompanyId { get; set; }
        public List<int> TransactionIDs { get; set; } = new List<int>();
    }

    public class Appointment
    {
        public int AppointmentID { get; set; }
        public string Username { get; set; }
        public int OfficeID { get; set; }
        public int AppointmentTransactionID { get; set; }
        public int AppointmentContactID { get; set; }
        public DateTime Date { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public int AppointmentStatusID { get; set; }
        public int TxnMode { get; set; }
        public int LeadTimeInHours { get; set; }
        public string LastModifiedBy { get; set; }
        public bool Seen { get; set; }
        public List<CalendarAppointmentCommentContract> Comments { get; set; } = new List<CalendarAppointmentCommentContract>();
    }

    public class AppointmentStatus
    {
        public int AppointmentStatusID { get; set; }
        public string StatusName { get; set; }
    }

    public partial class Store
    {
        public List<OfficeTransaction> OfficeTransactions { get; set; } = new List<OfficeTransaction>();
        public List<AppointmentContact> AppointmentContacts { get; set; } = new List<AppointmentContact>();
        public List<Appointment> Appointments { get; set; } = new List<Appointment>();
        public List<AppointmentStatus> AppointmentStatuses { get; set; } = new List<AppointmentStatus>();
    }

    public static class Calendar
    {
        /// <summary>The status a new appointment gets (AppointStatus.Pending).</summary>
        const int Pending = 3;

        /// <summary>The modes booked with a date, a contact and a time (AppointmentTxnMode).</summary>
        const int FaceToFace = 4, FaceToFaceEmail = 5;

        public static void Map(WebApplication app, Store store)
        {
            // The offices an appointment can be made at, with the token's seafarer and company.
            app.Serve(store, "api/GetOfficeList", true, c =>
            {
                int.TryParse(c.User.SeafarerNo, out var seafarerId);
                return new CalendarCountryContract
                {
                    response = new ResponseContract { Username = c.User.Username, StatusCode = 0, Message = "OK" },
                    activeSeafarers = new ActiveSeafarersContract { Username = c.User.Username, SeafarerId = seafarerId, GeneralCompanyId = c.User.CompanyId ?? 0 },
                    result = store.Offices.ToList(),
                    StatusCode = 0,
                    Message = "OK"
                };
            });

            // Body {OfficeID}: the transactions it offers, as a bare array.
            app.Serve(store, "api/GetAppointmentTransactionsPerOffice", true, c =>
            {
                var officeId = c.Int("OfficeID");
                return store.OfficeTransactions.Where(t => t.OfficeID == officeId).Select(t => new CalendarTransactionContract
                {
                    AppointmentTransactionID = t.AppointmentTransactionID,
                    AppointmentOfficeTransactionID = t.AppointmentOfficeTransactionID,
                    Name = t.Name,
                    TimeIntervalInMinutes = t.TimeIntervalInMinutes,
                    IsOverlap = t.IsOverlap,
                    LeadTimeInHours = t.LeadTimeInHours,
                    StatusCode = 0,
                    Message = "OK"
                }).ToList();
            });

            // Body {GencoID, TransactionID}: who handles it for that company.
            app.Serve(store, "api/GetAppointmentContactPerTransAndGenCompany", true, c =>
            {
                var company = c.Int("GencoID");
                var transaction = c.Int("TransactionID");
                return store.AppointmentContacts.Where(x => x.CompanyId == company && x.TransactionIDs.Contains(transaction ?? 0)).Select(x => new CalendarPersonContract
                {
                    AppointmentContactID = x.AppointmentContactID,
                    FirstName = x.FirstName,
                    LastName = x.LastName,
                    FullName = $"{x.FirstName} {x.LastName}",
                    StatusCode = 0,
                    Message = "OK"
                }).ToList();
            });

            // Body {AppointmentOfficeTransactionID}.
            app.Serve(store, "api/GetAppointmentOfficeTransactionModes", true, c =>
                Found(store.OfficeTransactions.FirstOrDefault(t => t.AppointmentOfficeTransactionID == c.Int("AppointmentOfficeTransactionID"))?.Modes));
            app.Serve(store, "api/GetAppointmentTransactionsReminders", true, c =>
                Found(store.OfficeTransactions.FirstOrDefault(t => t.AppointmentOfficeTransactionID == c.Int("AppointmentOfficeTransactionID"))?.Reminders));

            // Body {AppointmentTransactionID, AppointmentContactID, UserID, Date "yyyy-MM-dd",
            // StartTime, EndTime "hh:mm:ss", OfficeID, TxnMode, LeadTimeInHours}: a new pending
            // appointment of the token's user. 1 when the slot can't be had, with the refusal texts
            // the client compares (MelviRix.Constants).
            app.Serve(store, "api/SaveUsersAppointment", true, c =>
            {
                var request = c.As<CalendarAppointmentCreationContract>();
                var transaction = store.OfficeTransactions.FirstOrDefault(t => t.OfficeID == request.OfficeID && t.AppointmentTransactionID == request.AppointmentTransactionID);
                Appointment Booked(DateTime day) => new Appointment
                {
                    AppointmentID = store.Appointments.Select(x => x.AppointmentID).DefaultIfEmpty().Max() + 1,
                    Username = c.User.Username,
                    OfficeID = request.OfficeID,
                    AppointmentTransactionID = request.AppointmentTransactionID,
                    Date = day,
                    AppointmentStatusID = Pending,
                    TxnMode = request.TxnMode,
                    LastModifiedBy = c.User.Username,
                    Seen = true
                };
                string problem = null;
                if (transaction == null)
                {
                    problem = "The office does not offer this transaction";
                }
                else if (string.IsNullOrEmpty(request.Date) && request.TxnMode != FaceToFace && request.TxnMode != FaceToFaceEmail)
                {
                    // Modes other than face to face book the transaction without a slot: the
                    // request is dated the day it is made.
                    store.Appointments.Add(Booked(DateTime.Today));
                }
                else if (!DateTime.TryParse(request.Date, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                    || !TimeSpan.TryParse(request.StartTime, CultureInfo.InvariantCulture, out var start) || !TimeSpan.TryParse(request.EndTime, CultureInfo.InvariantCulture, out var end) || end <= start)
                {
                    problem = "Date or time not valid";
                }
                else if (date.Date + start < DateTime.Now.AddHours(transaction.LeadTimeInHours))
                {
                    problem = "The appointment date is within the lead time of the transaction.";
                }
                else if (!transaction.IsOverlap && store.Appointments.Any(x => x.AppointmentContactID == request.AppointmentContactID && x.Date == date.Date && x.AppointmentStatusID != 1 && x.StartTime < end && start < x.EndTime))
                {
                    problem = "The appointment overlaps with an existing appointment.";
                }
                else
                {
                    var booked = Booked(date.Date);
                    booked.AppointmentContactID = request.AppointmentContactID;
                    booked.StartTime = start;
                    booked.EndTime = end;
                    booked.LeadTimeInHours = transaction.LeadTimeInHours;
                    store.Appointments.Add(booked);
                }
                request.StatusCode = problem == null ? 0 : 1;
                request.Message = problem ?? "OK";
                return request;
            });

            // Body {AppointmentID, AppointmentStatusID, Comment, Date, StartTime, EndTime}: the
            // new status; a real slot (start before end) moves the appointment there.
            app.Serve(store, "api/UpdateAppointmentStatus", true, c =>
            {
                var request = c.As<CalendarAppointmentStatusContract>();
                var appointment = store.Appointments.FirstOrDefault(x => x.Username == c.User.Username && x.AppointmentID == request.AppointmentID);
                if (appointment == null || !store.AppointmentStatuses.Any(s => s.AppointmentStatusID == request.AppointmentStatusID))
                {
                    request.StatusCode = 1;
                    request.Message = "No such appointment or status";
                    return request;
                }
                appointment.AppointmentStatusID = request.AppointmentStatusID;
                appointment.LastModifiedBy = c.User.Username;
                if (request.StartTime < request.EndTime)
                {
                    appointment.Date = request.Date.Date;
                    appointment.StartTime = request.StartTime;
                    appointment.EndTime = request.EndTime;
                }
                if (!string.IsNullOrWhiteSpace(request.Comment))
                {
                    appointment.Comments.Add(new CalendarAppointmentCommentContract
                    {
                        AppointmentCommentID = store.Appointments.SelectMany(x => x.Comments).Select(x => x.AppointmentCommentID).DefaultIfEmpty().Max() + 1,
                        Name = store.NameOf(c.User.Username),
                        Comment = request.Comment.Trim(),
                        DateCreated = DateTime.Now,
                        StatusCode = 0
                    });
                }
                request.StatusCode = 0;
                request.Message = "OK";
                return request;
            });

            // Body {UserID, Status}: the token's user's appointments whose status is in the
            // comma-separated list (all for none), by date.
            app.Serve(store, "api/GetAppointmentsPerUser", true, c =>
            {
                var statuses = (c.Str("Status") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                    .Select(x => int.TryParse(x, out var id) ? id : -1).ToList();
                return store.Appointments.Where(x => x.Username == c.User.Username && (statuses.Count == 0 || statuses.Contains(x.AppointmentStatusID)))
                    .OrderBy(x => x.Date).ThenBy(x => x.StartTime).Select(x => Contract(store, x)).ToList();
            });

            // Body {AppointmentID}.
            app.Serve(store, "api/GetAppointmentDetails", true, c =>
            {
                var appointment = store.Appointments.FirstOrDefault(x => x.Username == c.User.Username && x.AppointmentID == c.Int("AppointmentID"));
                return appointment == null ? new CalendarAppointmentUserContract { StatusCode = 102, Message = "No such appointment" } : Contract(store, appointment);
            });

            app.Serve(store, "api/GetAppointmentComments", true, c =>
                Found(store.Appointments.FirstOrDefault(x => x.Username == c.User.Username && x.AppointmentID == c.Int("AppointmentID"))?.Comments.OrderBy(x => x.DateCreated)));

            // Body {StatusID}: the appointments of that status not yet seen.
            app.Serve(store, "api/GetAppointmentNotSeen", true, c =>
            {
                var status = c.Int("StatusID");
                var unseen = store.Appointments.Where(x => x.Username == c.User.Username && !x.Seen && x.AppointmentStatusID == status).ToList();
                return new AppointmentCountContract
                {
                    response = new Response { Count = unseen.Count, Type = "Appointment", Username = c.User.Username, StatusCode = 0, Message = "OK" },
                    list = unseen.Select(x => new list { ResultID = x.AppointmentID, ServiceStatusId = x.AppointmentStatusID }).ToList(),
                    StatusCode = 0,
                    Message = "OK"
                };
            });

            // Body {AppointmentID, isNotSeen}.
            app.Serve(store, "api/TagAppointmentAsSeen", true, c =>
            {
                var appointment = store.Appointments.FirstOrDefault(x => x.Username == c.User.Username && x.AppointmentID == c.Int("AppointmentID"));
                if (appointment == null)
                {
                    return new CalendarTagAppointmentContract { Username = c.User.Username, StatusCode = 102, Message = "No such appointment" };
                }
                appointment.Seen = true;
                return new CalendarTagAppointmentContract { Username = c.User.Username, StatusCode = 0, Message = "OK" };
            });
        }

        /// <summary>
        /// The items of a list reply, each marked found: the client reads a failure from the first
        /// item's StatusCode.
        /// </summary>
        static List<T> Found<T>(IEnumerable<T> items) where T : BaseContract
        {
            var list = items?.ToList() ?? new List<T>();
            foreach (var item in list)
            {
                item.StatusCode = 0;
                item.Message = "OK";
            }
            return list;
        }

        static CalendarAppointmentUserContract Contract(Store store, Appointment x)
        {
            var office = store.Offices.FirstOrDefault(o => o.OfficeID == x.OfficeID);
            var transaction = store.OfficeTransactions.FirstOrDefault(t => t.OfficeID == x.OfficeID && t.AppointmentTransactionID == x.AppointmentTransactionID);
            var contact = store.AppointmentContacts.FirstOrDefault(p => p.AppointmentContactID == x.AppointmentContactID);
            var mode = transaction?.Modes.FirstOrDefault(m => m.AppointmentTransactionModeID == x.TxnMode);
            return new CalendarAppointmentUserContract
            {
                UserID = x.Username,
                OfficeID = x.OfficeID,
                Location = office?.Location,
                AppointmentTransactionID = x.AppointmentTransactionID,
                TransactionName = transaction?.Name,
                TransactionNameDisplay = transaction?.Name,
                AppointmentID = x.AppointmentID,
                AppointmentCode = $"APT-{x.AppointmentID:D5}",
                Date = x.Date,
                StartTime = x.StartTime,
                EndTime = x.EndTime,
                FirstName = contact?.FirstName,
                LastName = contact?.LastName,
                AppointmentStatusID = x.AppointmentStatusID,
                StatusName = store.AppointmentStatuses.FirstOrDefault(s => s.AppointmentStatusID == x.AppointmentStatusID)?.StatusName,
                Comment = x.Comments.LastOrDefault()?.Comment,
                TxnMode = x.TxnMode,
                Description = mode?.Description,
                OfficeStartTime = office != null && TimeSpan.TryParse(office.OfficeStartTime, out var opens) ? opens : (TimeSpan?)null,
                TimeIntervalInMinutes = transaction?.TimeIntervalInMinutes ?? 0,
                LeadTimeInHours = x.LeadTimeInHours,
                LastModifiedBy = x.LastModifiedBy,
                comments = new HashSet<CalendarAppointmentCommentContract>(x.Comments),
                StatusCode = 0,
                Message = "OK"
            };
        }
    }
}
