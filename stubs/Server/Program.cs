// Stand-in for every web service the code calls, served by path on one port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Server
{
    public class Program
    {
        /// <summary>
        /// PascalCase out, any case in, enums as numbers, unknown fields ignored.
        /// </summary>
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            PropertyNameCaseInsensitive = true,
        };

        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the server with fresh data from the seed file (`--seed FILE`, default seed.json
        /// beside the program). Start it with StartAsync/Run; `--urls` picks the address.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o =>
            {
                o.SerializerOptions.PropertyNamingPolicy = null;
                o.SerializerOptions.PropertyNameCaseInsensitive = true;
            });
            var app = builder.Build();
            var db = Db.Load(app.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));

            // One request at a time, so the in-memory data needs no further locking.
            var gate = new SemaphoreSlim(1);
            app.Use(async (ctx, next) =>
            {
                await gate.WaitAsync();
                try
                {
                    await next();
                }
                finally
                {
                    gate.Release();
                }
            });

            ApiEndpoints.Map(app, db);
            FeedEndpoints.Map(app, db);
            CmsEndpoints.Map(app, db);
            GoogleEndpoints.Map(app);
            return app;
        }

        /// <summary>
        /// The app's ListResponse: page n (from 1) of pagesize items, with the total and the echoed paging.
        /// </summary>
        public static IResult Page<T>(HttpContext ctx, IEnumerable<T> all)
        {
            var items = all.ToList();
            var page = int.TryParse(ctx.Request.Query["page"], out var p) ? p : 1;
            var size = int.TryParse(ctx.Request.Query["pagesize"], out var s) && s > 0 ? s : Math.Max(1, items.Count);
            var list = items.Skip(Math.Max(0, page - 1) * size).Take(size).ToArray();
            return Results.Json(new { List = list, Total = items.Count, Page = page, PageSize = size }, Json);
        }

        public static string BaseUrl(HttpContext ctx) => $"{ctx.Request.Scheme}://{ctx.Request.Host}";
    }
}
