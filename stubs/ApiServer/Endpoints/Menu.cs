// Stands in for the company's back end: the main menu's announcements and feedback recipients.
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.APIService.Contracts;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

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
                // The body's own media (/media/NAME) are addressed at this server, as the app reaches it.
                var reply = JObject.FromObject(Api.Ok(announcement));
                reply["Body"] = announcement.Body?.Replace("\"/media/", $"\"{c.Http.Request.Scheme}://{c.Http.Request.Host}/media/");
                return reply;
            });

            // An announcement's photo or video.
            app.Serve(store, "media/{name}", false, c =>
            {
                var name = (string)c.Http.Request.RouteValues["name"];
                return store.Media.TryGetValue(name, out var bytes)
                    ? new Raw { Bytes = bytes, ContentType = name.EndsWith(".mp4") ? "video/mp4" : "image/png" }
                    : (object)Api.Status(102, "File not found");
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
