// Stands in for the company's back end: the main menu's announcements and feedback recipients (api.md 5.16, 5.17).
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.APIService.Contracts;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    public partial class Store
    {
        public List<AnnouncementContract> Announcements { get; set; } = new List<AnnouncementContract>();
    }

    public static class Menu
    {
        public static void Map(WebApplication app, Store store)
        {
            // The announcements sent so far, the latest first, as a bare array.
            app.Serve(store, "api/Announcements", true, c => Api.Bare(store.Announcements
                .Where(x => x.DateSent <= DateTime.Now).OrderByDescending(x => x.DateSent)));

            // Body {AnnouncementId}.
            app.Serve(store, "api/Announcement", true, c =>
            {
                var id = c.Int("AnnouncementId");
                var announcement = store.Announcements.FirstOrDefault(x => x.AnnouncementId == id && x.DateSent <= DateTime.Now);
                if (announcement == null)
                {
                    return new AnnouncementContract { StatusCode = 102, Message = "No such announcement" };
                }
                return Api.Ok(announcement);
            });

            // Body {ConfigurationKey}: who takes that kind of feedback, as a bare array.
            app.Serve(store, "api/RetrieveUsers", true, c =>
            {
                var key = c.Str("ConfigurationKey");
                return store.Staff.Where(x => x.Feedback.Any(f => string.Equals(f, key, StringComparison.OrdinalIgnoreCase)))
                    .Select(x => new FeedbackUserContract { UserId = x.Id, FirstName = x.FirstName, LastName = x.LastName }).ToList();
            });
        }
    }
}
