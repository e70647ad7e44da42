// Stand-in for the app's REST API (accounts, profiles, captures, pictures, species, friendships).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using SkiaSharp;

namespace Server
{
    public class RefIn
    {
        public string Id { get; set; }
    }

    public class LoginIn
    {
        public string UserName { get; set; }
        public string Secret { get; set; }
    }

    public class UserIn
    {
        public string FirstName { get; set; }
        public string Tussenvoegsel { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string FishingCardNumber { get; set; }
        public string Hometown { get; set; }
        public DateTime? Birthday { get; set; }
        public int Share { get; set; }
        public bool AcceptedConditions { get; set; }
        public SettingsRec Settings { get; set; }
        public List<LoginIn> Logins { get; set; }
    }

    public class LocationIn
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool Share { get; set; }
    }

    public class CaptureIn
    {
        public string Id { get; set; }
        public RefIn CaughtSpecies { get; set; }
        public string AlternateSpeciesValue { get; set; }
        public RefIn Location { get; set; }
        public int Share { get; set; }
        public bool ShareLocation { get; set; }
        public DateTime? CaughtOn { get; set; }
        public DateTime? Created { get; set; }
        public double Length { get; set; }
        public double Weight { get; set; }
        public double Depth { get; set; }
        public string Bait { get; set; }
        public string Notition { get; set; }
        public bool Special { get; set; }
    }

    public class ReactionIn
    {
        public string Contents { get; set; }
    }

    public class RatingIn
    {
        public double Score { get; set; }
    }

    public class FriendshipIn
    {
        public RefIn Receiver { get; set; }
        public int Relation { get; set; }
    }

    public static class ApiEndpoints
    {
        public static void Map(WebApplication app, Db db)
        {
            MapPublic(app, db);

            // Everything in this group needs "Authorization: token=<key>" of a live token.
            var api = app.MapGroup("").AddEndpointFilter(async (ictx, next) =>
            {
                var me = Me(ictx.HttpContext, db);
                if (me == null)
                    return Results.Unauthorized();
                ictx.HttpContext.Items["me"] = me;
                return await next(ictx);
            });
            MapProfiles(api, db);
            MapCaptures(api, db);
            MapOthers(api, db);
        }

        #region Helpers

        private static UserRec Me(HttpContext ctx) => (UserRec)ctx.Items["me"];

        /// <summary>
        /// The user of the "token=&lt;key&gt;" header, or null when it is missing, unknown or expired.
        /// </summary>
        private static UserRec Me(HttpContext ctx, Db db)
        {
            var header = ctx.Request.Headers.Authorization.ToString();
            if (!header.StartsWith("token="))
                return null;
            var key = header.Substring("token=".Length);
            var token = db.Tokens.FirstOrDefault(t => t.TokenKey == key && t.ValidUntil > DateTime.UtcNow);
            return token == null ? null : db.User(token.User);
        }

        /// <summary>
        /// For calls the app makes with and without a token: a sent token must be valid.
        /// </summary>
        private static bool BadToken(HttpContext ctx, Db db, out UserRec me)
        {
            me = Me(ctx, db);
            return me == null && !string.IsNullOrEmpty(ctx.Request.Headers.Authorization);
        }

        private static IResult Fail(int status, string message) => Results.Json(new { Message = message }, Program.Json, statusCode: status);

        private static DateTime Utc(DateTime d) => d.Kind == DateTimeKind.Local ? d.ToUniversalTime() : DateTime.SpecifyKind(d, DateTimeKind.Utc);

        private static bool WantsImage(HttpContext ctx) => ctx.Request.Headers.Accept.ToString().Contains("image/jpeg");

        private static async Task<byte[]> ReadBase64(HttpContext ctx)
        {
            var text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            try
            {
                return Convert.FromBase64String(text.Trim());
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// The JPEG scaled down to the width (aspect kept); the stored bytes when no width is asked,
        /// the image is no wider, or it can't be decoded.
        /// </summary>
        private static byte[] Resize(byte[] jpeg, int? width)
        {
            using var bitmap = width > 0 ? SKBitmap.Decode(jpeg) : null;
            if (bitmap == null || width >= bitmap.Width)
                return jpeg;
            var w = width.Value;
            using var scaled = bitmap.Resize(new SKImageInfo(w, Math.Max(1, bitmap.Height * w / bitmap.Width)), SKFilterQuality.Medium);
            using var image = SKImage.FromBitmap(scaled);
            return image.Encode(SKEncodedImageFormat.Jpeg, 85).ToArray();
        }

        private static double Unix(DateTime d) => (Utc(d) - DateTime.UnixEpoch).TotalSeconds;

        private static int Number(string id) => int.TryParse(id, out var n) ? n : 0;

        /// <summary>
        /// The capture list filters (species, hascustomspecies, start/end in Unix seconds, haspicture), newest first.
        /// </summary>
        private static IEnumerable<CaptureRec> Filter(HttpContext ctx, IEnumerable<CaptureRec> captures)
        {
            var q = ctx.Request.Query;
            if (q.ContainsKey("species"))
                captures = captures.Where(c => c.Species == q["species"]);
            if (q["hascustomspecies"] == "true")
                captures = captures.Where(c => c.Species == null && !string.IsNullOrWhiteSpace(c.AlternateSpeciesValue));
            if (double.TryParse(q["start"], NumberStyles.Float, CultureInfo.InvariantCulture, out var start))
                captures = captures.Where(c => Unix(c.CaughtOn ?? c.Created) >= start);
            if (double.TryParse(q["end"], NumberStyles.Float, CultureInfo.InvariantCulture, out var end))
                captures = captures.Where(c => Unix(c.CaughtOn ?? c.Created) < end);
            if (q["haspicture"] == "true")
                captures = captures.Where(c => c.Pictures.Count > 0);
            return captures.OrderByDescending(c => c.CaughtOn ?? c.Created).ThenByDescending(c => Number(c.Id));
        }

        private static string SpotName(double latitude, double longitude) => string.Format(CultureInfo.InvariantCulture, "{0:0.0000}, {1:0.0000}", latitude, longitude);

        #endregion

        private static void MapPublic(WebApplication app, Db db)
        {
            app.MapPost("token/basic", async (HttpContext ctx) =>
            {
                var header = ctx.Request.Headers.Authorization.ToString();
                if (!header.StartsWith("Basic "))
                    return Results.Unauthorized();
                string pair;
                try
                {
                    pair = Encoding.Latin1.GetString(Convert.FromBase64String(header.Substring(6)));
                }
                catch (FormatException)
                {
                    return Results.Unauthorized();
                }
                var colon = pair.IndexOf(':');
                var user = colon < 0 ? null : db.UserByEmail(pair.Substring(0, colon));
                if (user == null || !user.CheckPassword(pair.Substring(colon + 1)))
                    return Results.Unauthorized();

                var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
                var token = new TokenRec
                {
                    TokenKey = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant(),
                    User = user.Id,
                    Description = form?["Description"].ToString(),
                    ValidUntil = DateTime.UtcNow.AddDays(30),
                };
                db.Tokens.Add(token);
                return Results.Ok(new { token.TokenKey, token.Description, token.ValidUntil, User = db.UserView(user, user) });
            });

            // Register: the login is Logins[0] (e-mail and password); an e-mail in use is refused.
            app.MapPost("profile", (UserIn body) =>
            {
                var login = body.Logins?.FirstOrDefault();
                if (string.IsNullOrWhiteSpace(login?.UserName) || string.IsNullOrEmpty(login.Secret))
                    return Fail(400, "E-mail and password are required");
                if (db.UserByEmail(login.UserName) != null)
                    return Fail(409, "E-mail is already registered");
                var user = new UserRec
                {
                    Id = db.NewId("user"),
                    FirstName = body.FirstName,
                    Tussenvoegsel = body.Tussenvoegsel,
                    LastName = body.LastName,
                    Email = login.UserName,
                    FishingCardNumber = body.FishingCardNumber,
                    Hometown = body.Hometown,
                    Birthday = Utc(body.Birthday ?? default),
                    Share = body.Share,
                    AcceptedConditions = body.AcceptedConditions,
                    Settings = body.Settings ?? new SettingsRec(),
                };
                user.SetPassword(login.Secret);
                db.Users.Add(user);
                return Results.Ok(db.UserView(user, user));
            });

            app.MapGet("capture", (HttpContext ctx) =>
            {
                if (BadToken(ctx, db, out var me))
                    return Results.Unauthorized();
                return Program.Page(ctx, Filter(ctx, db.Captures.Where(c => db.CanSee(c, me))).Select(c => db.CaptureView(c, me)));
            });

            app.MapGet("capture/best", (HttpContext ctx) =>
            {
                if (BadToken(ctx, db, out var me))
                    return Results.Unauthorized();
                var best = db.Captures.Where(c => db.CanSee(c, me)).OrderByDescending(c => db.AverageRating(c.Id)).ThenByDescending(c => c.CaughtOn ?? c.Created);
                return Program.Page(ctx, best.Select(c => db.CaptureView(c, me)));
            });

            app.MapGet("capture/{id}/pictures", (string id, HttpContext ctx) =>
            {
                if (BadToken(ctx, db, out var me))
                    return Results.Unauthorized();
                var capture = db.Capture(id);
                if (capture == null || !db.CanSee(capture, me))
                    return Results.NotFound();
                return Program.Page(ctx, capture.Pictures.Select(Db.Ref));
            });

            // Accept image/jpeg (with a token): the JPEG as Base64 text, scaled to width; otherwise the Picture JSON.
            app.MapGet("picture/{id}/{width:int?}", (string id, int? width, HttpContext ctx) =>
            {
                if (BadToken(ctx, db, out var me))
                    return Results.Unauthorized();
                var picture = db.Picture(id);
                if (picture == null)
                    return Results.NotFound();
                if (!WantsImage(ctx))
                    return Results.Ok(Db.Ref(picture.Id));
                if (me == null)
                    return Results.Unauthorized();
                return Results.Text(Convert.ToBase64String(Resize(picture.Bytes, width)), "text/plain");
            });

            app.MapGet("statistics", () => Results.Ok(new
            {
                Users = db.Users.Count,
                Captures = db.Captures.Count,
                Species = db.Species.Count,
                Pictures = db.Pictures.Count,
                Reactions = db.Reactions.Count,
                Ratings = db.Ratings.Count,
            }));
        }

        private static void MapProfiles(RouteGroupBuilder api, Db db)
        {
            api.MapGet("profile", (HttpContext ctx) =>
            {
                var name = ctx.Request.Query["name"].ToString().Trim();
                var users = db.Users.Where(u => name.Length == 0 || u.FullName.Contains(name, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(u => u.FirstName).ThenBy(u => u.LastName);
                return Program.Page(ctx, users.Select(u => db.UserView(u, Me(ctx))));
            });

            api.MapGet("profile/{id}", (string id, HttpContext ctx) =>
            {
                var user = db.User(id);
                return user == null ? Results.NotFound() : Results.Ok(db.UserView(user, Me(ctx)));
            });

            // The whole user is sent; an e-mail change also changes the login name.
            api.MapPut("profile/{id}", (string id, UserIn body, HttpContext ctx) =>
            {
                var me = Me(ctx);
                if (id != me.Id)
                    return Results.StatusCode(403);
                if (!string.IsNullOrWhiteSpace(body.Email) && !string.Equals(body.Email, me.Email, StringComparison.OrdinalIgnoreCase))
                {
                    if (db.UserByEmail(body.Email) != null)
                        return Fail(409, "E-mail is already registered");
                    me.Email = body.Email;
                }
                me.FirstName = body.FirstName;
                me.Tussenvoegsel = body.Tussenvoegsel;
                me.LastName = body.LastName;
                me.Hometown = body.Hometown;
                me.FishingCardNumber = body.FishingCardNumber;
                me.Share = body.Share;
                if (body.Birthday > DateTime.MinValue)
                    me.Birthday = Utc(body.Birthday.Value);
                if (body.Settings != null)
                    me.Settings = body.Settings;
                return Results.Ok(db.UserView(me, me));
            });

            api.MapPut("profile/{id}/settings", (string id, SettingsRec body, HttpContext ctx) =>
            {
                var me = Me(ctx);
                if (id != me.Id)
                    return Results.StatusCode(403);
                me.Settings = body;
                return Results.Ok(me.Settings);
            });

            api.MapPost("profile/{id}/avatar", async (string id, HttpContext ctx) =>
            {
                var me = Me(ctx);
                if (id != me.Id)
                    return Results.StatusCode(403);
                var bytes = await ReadBase64(ctx);
                if (bytes == null)
                    return Fail(400, "Body is not Base64");
                db.Pictures.RemoveAll(p => p.Id == me.Avatar);
                me.Avatar = db.AddPicture(me.Id, bytes).Id;
                return Results.Ok(Db.Ref(me.Avatar));
            });

            api.MapPost("profile/{id}/bestfishcatch", (string id, RefIn body, HttpContext ctx) =>
            {
                var me = Me(ctx);
                if (id != me.Id)
                    return Results.StatusCode(403);
                var capture = db.Capture(body.Id);
                if (capture == null)
                    return Results.NotFound();
                if (capture.Owner != me.Id)
                    return Results.StatusCode(403);
                me.BestFishCatch = capture.Id;
                return Results.Ok(db.CaptureView(capture, me));
            });

            api.MapGet("profile/{id}/fishcatches", (string id, HttpContext ctx) =>
            {
                var me = Me(ctx);
                if (db.User(id) == null)
                    return Results.NotFound();
                var captures = Filter(ctx, db.Captures.Where(c => c.Owner == id && db.CanSee(c, me)));
                return Program.Page(ctx, captures.Select(c => db.CaptureView(c, me)));
            });
        }

        /// <summary>
        /// Copies the editable fields of a sent capture; species and location are linked by Id.
        /// </summary>
        private static IResult Apply(Db db, CaptureRec c, CaptureIn body)
        {
            if (body.CaughtSpecies?.Id != null && db.Specie(body.CaughtSpecies.Id) == null)
                return Fail(400, "Unknown species");
            if (body.Location?.Id != null && db.Location(body.Location.Id) == null)
                return Fail(400, "Unknown location");
            c.Species = body.CaughtSpecies?.Id;
            c.AlternateSpeciesValue = c.Species == null ? body.AlternateSpeciesValue : null;
            c.Location = body.Location?.Id ?? c.Location;
            c.Share = body.Share;
            c.ShareLocation = body.ShareLocation;
            c.CaughtOn = body.CaughtOn == null ? null : Utc(body.CaughtOn.Value);
            c.Length = body.Length;
            c.Weight = body.Weight;
            c.Depth = body.Depth;
            c.Bait = body.Bait;
            c.Notition = body.Notition;
            c.Special = body.Special;
            var owner = db.User(c.Owner);
            if (!c.Special && owner?.BestFishCatch == c.Id)
                owner.BestFishCatch = null;
            return null;
        }

        private static void MapCaptures(RouteGroupBuilder api, Db db)
        {
            api.MapGet("capture/{id}", (string id, HttpContext ctx) =>
            {
                var capture = db.Capture(id);
                if (capture == null || !db.CanSee(capture, Me(ctx)))
                    return Results.NotFound();
                return Results.Ok(db.CaptureView(capture, Me(ctx)));
            });

            api.MapPost("capture", (CaptureIn body, HttpContext ctx) =>
            {
                var me = Me(ctx);
                var capture = new CaptureRec { Owner = me.Id, Created = body.Created > DateTime.MinValue ? Utc(body.Created.Value) : DateTime.UtcNow };
                var error = Apply(db, capture, body);
                if (error != null)
                    return error;
                capture.Id = db.NewId("capture");
                db.Captures.Add(capture);
                return Results.Ok(db.CaptureView(capture, me));
            });

            api.MapPut("capture/{id}", (string id, CaptureIn body, HttpContext ctx) =>
            {
                var me = Me(ctx);
                var capture = db.Capture(id);
                if (capture == null)
                    return Results.NotFound();
                if (capture.Owner != me.Id)
                    return Results.StatusCode(403);
                return Apply(db, capture, body) ?? Results.Ok(db.CaptureView(capture, me));
            });

            api.MapDelete("capture/{id}", (string id, HttpContext ctx) =>
            {
                var capture = db.Capture(id);
                if (capture == null)
                    return Results.NotFound();
                if (capture.Owner != Me(ctx).Id)
                    return Results.StatusCode(403);
                db.DeleteCapture(capture);
                return Results.Ok(Db.Ref(id));
            });

            api.MapPost("capture/{id}/pictures", async (string id, HttpContext ctx) =>
            {
                var me = Me(ctx);
                var capture = db.Capture(id);
                if (capture == null)
                    return Results.NotFound();
                if (capture.Owner != me.Id)
                    return Results.StatusCode(403);
                var bytes = await ReadBase64(ctx);
                if (bytes == null)
                    return Fail(400, "Body is not Base64");
                var picture = db.AddPicture(me.Id, bytes);
                capture.Pictures.Add(picture.Id);
                return Results.Ok(Db.Ref(picture.Id));
            });

            api.MapPost("capture/{id}/reactions", (string id, ReactionIn body, HttpContext ctx) =>
            {
                var me = Me(ctx);
                var capture = db.Capture(id);
                if (capture == null || !db.CanSee(capture, me))
                    return Results.NotFound();
                if (string.IsNullOrWhiteSpace(body.Contents))
                    return Fail(400, "Contents are required");
                var now = DateTime.UtcNow;
                var reaction = new ReactionRec { Id = db.NewId("reaction"), Capture = id, Commenter = me.Id, Contents = body.Contents, PublicationDateTime = now, ModificationDateTime = now };
                db.Reactions.Add(reaction);
                return Results.Ok(db.ReactionView(reaction, me));
            });

            // One rating per user and capture; a new score replaces the user's old one.
            api.MapPost("capture/{id}/ratings", (string id, RatingIn body, HttpContext ctx) =>
            {
                var me = Me(ctx);
                var capture = db.Capture(id);
                if (capture == null || !db.CanSee(capture, me))
                    return Results.NotFound();
                var rating = db.Ratings.FirstOrDefault(r => r.Capture == id && r.Owner == me.Id);
                if (rating == null)
                    db.Ratings.Add(rating = new RatingRec { Id = db.NewId("rating"), Capture = id, Owner = me.Id });
                rating.Score = body.Score;
                return Results.Ok(new { rating.Id, Owner = db.UserView(me, me), FishCatch = Db.Ref(id), rating.Score });
            });
        }

        private static void MapOthers(RouteGroupBuilder api, Db db)
        {
            api.MapPost("fishlocation", (LocationIn body, HttpContext ctx) =>
            {
                var location = new LocationRec
                {
                    Id = db.NewId("location"),
                    Owner = Me(ctx).Id,
                    Latitude = body.Latitude,
                    Longitude = body.Longitude,
                    Share = body.Share,
                    FishSpotName = SpotName(body.Latitude, body.Longitude),
                };
                db.Locations.Add(location);
                return Results.Ok(Db.LocationView(location));
            });

            api.MapPut("fishlocation/{id}", (string id, LocationIn body, HttpContext ctx) =>
            {
                var location = db.Location(id);
                if (location == null)
                    return Results.NotFound();
                if (location.Owner != Me(ctx).Id)
                    return Results.StatusCode(403);
                if (location.Latitude != body.Latitude || location.Longitude != body.Longitude)
                    location.FishSpotName = SpotName(body.Latitude, body.Longitude);
                location.Latitude = body.Latitude;
                location.Longitude = body.Longitude;
                location.Share = body.Share;
                return Results.Ok(Db.LocationView(location));
            });

            api.MapDelete("picture/{id}", (string id, HttpContext ctx) =>
            {
                var picture = db.Picture(id);
                if (picture == null)
                    return Results.NotFound();
                if (picture.Owner != Me(ctx).Id)
                    return Results.StatusCode(403);
                db.Pictures.Remove(picture);
                foreach (var capture in db.Captures)
                    capture.Pictures.Remove(id);
                foreach (var user in db.Users.Where(u => u.Avatar == id))
                    user.Avatar = null;
                return Results.Ok(Db.Ref(id));
            });

            api.MapGet("species", (HttpContext ctx) => Program.Page(ctx, db.Species.Select(Db.SpecieView)));

            // Accept image/jpeg: the species image as raw JPEG bytes (not Base64, unlike picture/).
            api.MapGet("species/{id}", (string id, HttpContext ctx) =>
            {
                var specie = db.Specie(id);
                if (specie == null)
                    return Results.NotFound();
                if (!WantsImage(ctx))
                    return Results.Ok(Db.SpecieView(specie));
                var bytes = db.ImageBytes(specie.Image);
                return bytes == null ? Results.NotFound() : Results.Bytes(bytes, "image/jpeg");
            });

            // The caller's accepted friendships and own pending requests. A request to the caller is
            // left out, so following its sender back accepts it.
            api.MapGet("friendship", (HttpContext ctx) =>
            {
                var me = Me(ctx);
                var friendships = db.Friendships
                    .Where(f => (f.Relation == 2 && (f.Requester == me.Id || f.Receiver == me.Id)) || (f.Relation == 1 && f.Requester == me.Id))
                    .OrderByDescending(f => f.Created);
                return Program.Page(ctx, friendships.Select(f => db.FriendshipView(f, me)));
            });

            // A request from the caller; if the receiver had already asked the caller, that request is accepted.
            api.MapPost("friendship", (FriendshipIn body, HttpContext ctx) =>
            {
                var me = Me(ctx);
                var other = db.User(body.Receiver?.Id);
                if (other == null)
                    return Results.NotFound();
                if (other.Id == me.Id)
                    return Fail(400, "Cannot befriend yourself");
                var friendship = db.ActiveFriendship(me.Id, other.Id);
                if (friendship == null)
                {
                    friendship = new FriendshipRec { Id = db.NewId("friendship"), Requester = me.Id, Receiver = other.Id, Relation = 1, Created = DateTime.UtcNow };
                    db.Friendships.Add(friendship);
                }
                else if (friendship.Relation == 1 && friendship.Receiver == me.Id)
                {
                    friendship.Relation = 2;
                }
                return Results.Ok(db.FriendshipView(friendship, me));
            });

            // Relation 4 (removed) from either side ends it; the receiver of a request accepts (2) or ignores (3) it.
            api.MapPut("friendship/{id}", (string id, FriendshipIn body, HttpContext ctx) =>
            {
                var me = Me(ctx);
                var friendship = db.Friendships.FirstOrDefault(f => f.Id == id);
                if (friendship == null || (friendship.Requester != me.Id && friendship.Receiver != me.Id))
                    return Results.NotFound();
                if (body.Relation == 4)
                    friendship.Relation = 4;
                else if ((body.Relation == 2 || body.Relation == 3) && friendship.Relation == 1 && friendship.Receiver == me.Id)
                    friendship.Relation = body.Relation;
                else
                    return Fail(400, "Relation cannot change so");
                return Results.Ok(db.FriendshipView(friendship, me));
            });

            api.MapGet("condition/all", (HttpContext ctx) => Program.Page(ctx, db.Conditions));
        }
    }
}
