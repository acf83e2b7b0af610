// Stands in for the company's back end: the plumbing every area's endpoints go through (paths, bodies, tokens, replies).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MelviRix.APIService.Contracts;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    /// <summary>
    /// One request as a handler sees it: the JSON body (an empty object for the client's ""
    /// body), the query, the token and the user it belongs to.
    /// </summary>
    public class Call
    {
        public HttpContext Http { get; set; }
        public JToken Json { get; set; }
        public string Token { get; set; }
        /// <summary>The token came in a header: the app's own HTTP client, not the PDF viewer.</summary>
        public bool TokenInHeader { get; set; }
        public User User { get; set; }

        public JObject Body => Json as JObject ?? new JObject();

        JToken Value(string name) => Body.GetValue(name, StringComparison.OrdinalIgnoreCase);

        public string Str(string name)
        {
            var v = Value(name);
            return v == null || v.Type == JTokenType.Null ? null : v.ToString();
        }

        public int? Int(string name)
        {
            var s = Str(name);
            return int.TryParse(s, out var i) ? i : (int?)null;
        }

        public bool? Bool(string name)
        {
            var s = Str(name);
            return bool.TryParse(s, out var b) ? b : (bool?)null;
        }

        /// <summary>The body read as a contract or entity of the client.</summary>
        public T As<T>() => Body.ToObject<T>();

        public string Query(string name) => Http.Request.Query[name].FirstOrDefault();
    }

    /// <summary>A reply that is not JSON: a file, a picture or plain text.</summary>
    public class Raw
    {
        public byte[] Bytes { get; set; }
        public string ContentType { get; set; }

        public static Raw Text(string text) => new Raw { Bytes = Encoding.UTF8.GetBytes(text), ContentType = "text/plain; charset=utf-8" };
    }

    public static class Api
    {
        /// <summary>The reply to a call whose token the server does not know.</summary>
        public static BaseContract Unauthorized() => new BaseContract { StatusCode = 401, Message = "Unauthorized" };

        public static T Ok<T>(T contract) where T : BaseContract
        {
            contract.StatusCode = 0;
            contract.Message = "OK";
            return contract;
        }

        /// <summary>
        /// A bare array whose items carry no StatusCode or Message: several calls tell an error
        /// object from a list by the text "StatusCode".
        /// </summary>
        public static JArray Bare<T>(IEnumerable<T> items)
        {
            var array = JArray.FromObject(items);
            foreach (var item in array.OfType<JObject>())
            {
                item.Remove("StatusCode");
                item.Remove("Message");
            }
            return array;
        }

        /// <summary>
        /// A file of the documents host. The app's availability check (token in the header) gets
        /// the check contract, StatusCode 0 when the record exists; the viewer (token in the query
        /// or the at cookie) gets the PDF made from the record.
        /// </summary>
        public static object File(Call call, BaseContract check, string name, Func<string[]> lines)
        {
            if (lines == null)
            {
                check.StatusCode = 102;
                check.Message = "File not found";
                return check;
            }
            if (call.TokenInHeader)
            {
                return Ok(check);
            }
            call.Http.Response.Headers["Content-Disposition"] = $"inline; filename=\"{name}.pdf\"";
            return new Raw { Bytes = Pdf.Make(lines()), ContentType = "application/pdf" };
        }

        public static BaseContract Status(int code, string message) => new BaseContract { StatusCode = code, Message = message };

        /// <summary>A contract with its status at the top and, where it has one, in response.</summary>
        public static T Reply<T>(T contract, int code, string message) where T : BaseContract
        {
            contract.StatusCode = code;
            contract.Message = message;
            contract.GetType().GetProperty("response")?.SetValue(contract, Status(code, message));
            return contract;
        }

        /// <summary>
        /// Serves a path for GET and POST. With auth the call needs a token the server handed out,
        /// else it gets StatusCode 401. Handlers run one at a time, so the state needs no other
        /// lock.
        /// </summary>
        public static void Serve(this IEndpointRouteBuilder app, Store store, string path, bool auth, Func<Call, object> handler)
        {
            app.MapMethods(path, new[] { "GET", "POST" }, async context =>
            {
                var call = new Call { Http = context, Json = await ReadBody(context.Request), Token = TokenOf(context.Request, out var inHeader), TokenInHeader = inHeader };
                object reply;
                lock (store)
                {
                    call.User = store.UserOf(call.Token);
                    reply = auth && call.User == null ? Unauthorized() : handler(call);
                }
                await Write(context.Response, reply);
            });
        }

        static async Task<JToken> ReadBody(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body, Encoding.UTF8))
            {
                var text = await reader.ReadToEndAsync();
                if (string.IsNullOrWhiteSpace(text))
                {
                    return new JObject();
                }
                try
                {
                    return JToken.Parse(text);
                }
                catch (JsonException)
                {
                    return new JObject();
                }
            }
        }

        /// <summary>
        /// The token as the client may send it: the Authorization header ("Bearer "), the token
        /// query, or the at cookie of the PDF viewer.
        /// </summary>
        static string TokenOf(HttpRequest request, out bool inHeader)
        {
            string token = request.Headers["Authorization"].FirstOrDefault();
            if (!string.IsNullOrEmpty(token) && token.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                token = token.Substring(7);
            }
            inHeader = !string.IsNullOrWhiteSpace(token);
            if (string.IsNullOrWhiteSpace(token))
            {
                token = request.Query["token"].FirstOrDefault();
            }
            if (string.IsNullOrWhiteSpace(token))
            {
                token = request.Cookies["at"];
            }
            return string.IsNullOrWhiteSpace(token) ? null : token.Trim();
        }

        public static async Task Write(HttpResponse response, object reply)
        {
            response.StatusCode = 200;
            if (reply is Raw raw)
            {
                response.ContentType = raw.ContentType;
                await response.Body.WriteAsync(raw.Bytes, 0, raw.Bytes.Length);
                return;
            }
            response.ContentType = "application/json; charset=utf-8";
            await response.WriteAsync(JsonConvert.SerializeObject(reply));
        }

        /// <summary>
        /// Mends the client's path quirks before routing: a trailing space
        /// ("api/UpdateApplicantBasicInfo ") is dropped, and a value after '&amp;' inside the path
        /// ("api/v1/GetUserProfile&amp;{id}") becomes the last path segment.
        /// </summary>
        public static Task MendPath(HttpContext context, Func<Task> next)
        {
            var path = context.Request.Path.Value ?? string.Empty;
            path = path.Trim();
            int amp = path.IndexOf('&');
            if (amp >= 0)
            {
                path = path.Substring(0, amp).TrimEnd() + "/" + Uri.EscapeDataString(path.Substring(amp + 1).Trim());
            }
            context.Request.Path = new PathString(path);
            return next();
        }
    }
}
