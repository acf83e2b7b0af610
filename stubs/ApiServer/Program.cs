// Stands in for the company's back end (the main API and the documents host the app calls), which can't be had.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging;

namespace ApiServer
{
    /// <summary>
    /// Start: <c>dotnet run --project stubs/ApiServer -- --urls http://127.0.0.1:PORT</c>, and
    /// point the app at it with MELVIRIX_API_URL. <c>--seed FILE</c> loads another seed.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>The server, not yet started; a test starts it with --urls http://127.0.0.1:0.</summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Logging.AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
            var app = builder.Build();

            var store = Store.Load(builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            app.Use(Api.MendPath);
            app.UseRouting();

            Auth.Map(app, store);
            Lookups.Map(app, store);
            Applicant.Map(app, store);
            Menu.Map(app, store);
            Documents.Map(app, store);
            Payroll.Map(app, store);
            Profile.Map(app, store);
            SeaService.Map(app, store);
            Calendar.Map(app, store);
            Conversations.Map(app, store);

            // A path this server does not serve: still HTTP 200, with the client's "unknown error".
            app.MapFallback(async context =>
            {
                Console.WriteLine($"Not served: {context.Request.Method} {context.Request.Path}");
                await Api.Write(context.Response, Api.Status(101, "Not served: " + context.Request.Path));
            });
            return app;
        }
    }
}
