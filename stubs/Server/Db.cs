// Stand-in for the servers' storage: in-memory records seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    public class SettingsRec
    {
        public bool ShareLocationAutomatically { get; set; }
    }

    public class UserRec
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string Tussenvoegsel { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string FishingCardNumber { get; set; }
        public string Hometown { get; set; }
        public DateTime Birthday { get; set; }
        public int Share { get; set; }
        public bool AcceptedConditions { get; set; }
        public SettingsRec Settings { get; set; }
        /// <summary>Seed only: the plain password, hashed at load.</summary>
        public string Password { get; set; }
        /// <summary>Seed: the image name; at run time the avatar picture id.</summary>
        public string Avatar { get; set; }
        public string BestFishCatch { get; set; }
        internal byte[] Salt;
        internal byte[] Hash;

        public string FullName => string.Join(" ", new[] { FirstName, Tussenvoegsel, LastName }.Where(p => !string.IsNullOrWhiteSpace(p)));

        internal void SetPassword(string password)
        {
            Salt = RandomNumberGenerator.GetBytes(16);
            Hash = HashOf(password);
        }

        internal bool CheckPassword(string password) => Hash != null && CryptographicOperations.FixedTimeEquals(Hash, HashOf(password));

        private byte[] HashOf(string password) => Rfc2898DeriveBytes.Pbkdf2(password ?? "", Salt, 10000, HashAlgorithmName.SHA256, 32);
    }

    public class SpecieRec
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int FoundIn { get; set; }
        public string Image { get; set; }
    }

    public class LocationRec
    {
        public string Id { get; set; }
        public string Owner { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool Share { get; set; }
        public string FishSpotName { get; set; }
    }

    public class CaptureRec
    {
        public string Id { get; set; }
        public string Owner { get; set; }
        public string Species { get; set; }
        public string AlternateSpeciesValue { get; set; }
        public string Location { get; set; }
        public int Share { get; set; }
        public bool ShareLocation { get; set; }
        public DateTime? CaughtOn { get; set; }
        public DateTime Created { get; set; }
        public double Length { get; set; }
        public double Weight { get; set; }
        public double Depth { get; set; }
        public string Bait { get; set; }
        public string Notition { get; set; }
        public bool Special { get; set; }
        /// <summary>Seed only: the image name of the capture's photo.</summary>
        public string Picture { get; set; }
        internal List<string> Pictures = new List<string>();
    }

    public class PictureRec
    {
        public string Id;
        public string Owner;
        public byte[] Bytes;
    }

    public class ReactionRec
    {
        public string Id { get; set; }
        public string Capture { get; set; }
        public string Commenter { get; set; }
        public string Contents { get; set; }
        public DateTime PublicationDateTime { get; set; }
        public DateTime ModificationDateTime { get; set; }
    }

    public class RatingRec
    {
        public string Id { get; set; }
        public string Capture { get; set; }
        public string Owner { get; set; }
        public double Score { get; set; }
    }

    public class FriendshipRec
    {
        public string Id { get; set; }
        public string Requester { get; set; }
        public string Receiver { get; set; }
        public int Relation { get; set; }
        public DateTime Created { get; set; }
    }

    public class TokenRec
    {
        public string TokenKey;
        public string User;
        public string Description;
        public DateTime ValidUntil;
    }

    public class NewsFeed
    {
        public string Title { get; set; }
        public string Link { get; set; }
        public List<NewsRec> Items { get; set; } = new List<NewsRec>();
    }

    public class NewsRec
    {
        public string Title { get; set; }
        public string Link { get; set; }
        public string Description { get; set; }
        public DateTime PubDate { get; set; }
    }

    public class CarouselRec
    {
        public string Image { get; set; }
        public string Link { get; set; }
    }

    public class CmsTable
    {
        public DateTime EditDate { get; set; }
        public List<JsonObject> Rows { get; set; } = new List<JsonObject>();
    }

    public class CmsData
    {
        /// <summary>Name of the change-date table; its rows are each table's EditDate.</summary>
        public string UpdateTable { get; set; }
        public Dictionary<string, CmsTable> Tables { get; set; } = new Dictionary<string, CmsTable>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// All data of every stand-in server. Deserialized from the seed file, then Load turns seed
    /// names (images, passwords) into run-time records.
    /// </summary>
    public class Db
    {
        public Dictionary<string, string> Images { get; set; } = new Dictionary<string, string>();
        public List<UserRec> Users { get; set; } = new List<UserRec>();
        public List<FriendshipRec> Friendships { get; set; } = new List<FriendshipRec>();
        public List<SpecieRec> Species { get; set; } = new List<SpecieRec>();
        public List<LocationRec> Locations { get; set; } = new List<LocationRec>();
        public List<CaptureRec> Captures { get; set; } = new List<CaptureRec>();
        public Dictionary<string, string> BestFishCatches { get; set; } = new Dictionary<string, string>();
        public List<ReactionRec> Reactions { get; set; } = new List<ReactionRec>();
        public List<RatingRec> Ratings { get; set; } = new List<RatingRec>();
        public NewsFeed News { get; set; } = new NewsFeed();
        public List<CarouselRec> Carousel { get; set; } = new List<CarouselRec>();
        public List<JsonObject> Conditions { get; set; } = new List<JsonObject>();
        public CmsData Cms { get; set; } = new CmsData();

        internal List<PictureRec> Pictures = new List<PictureRec>();
        internal List<TokenRec> Tokens = new List<TokenRec>();
        internal Dictionary<Guid, RSA> CmsClients = new Dictionary<Guid, RSA>();
        private readonly Dictionary<string, int> _lastIds = new Dictionary<string, int>();

        public static Db Load(string path)
        {
            var db = JsonSerializer.Deserialize<Db>(File.ReadAllText(path), Program.Json);
            db.Cms.Tables = new Dictionary<string, CmsTable>(db.Cms.Tables, StringComparer.OrdinalIgnoreCase);
            foreach (var u in db.Users)
            {
                u.SetPassword(u.Password);
                u.Password = null;
                u.Settings ??= new SettingsRec();
                u.Avatar = u.Avatar == null ? null : db.AddPicture(u.Id, db.ImageBytes(u.Avatar)).Id;
            }
            foreach (var c in db.Captures)
            {
                if (c.Created == default)
                    c.Created = c.CaughtOn ?? DateTime.UtcNow;
                if (c.Picture != null)
                    c.Pictures.Add(db.AddPicture(c.Owner, db.ImageBytes(c.Picture)).Id);
                c.Picture = null;
            }
            foreach (var best in db.BestFishCatches)
                db.User(best.Key).BestFishCatch = best.Value;
            foreach (var r in db.Reactions.Where(r => r.Id == null))
                r.Id = db.NewId("reaction");
            foreach (var r in db.Ratings.Where(r => r.Id == null))
                r.Id = db.NewId("rating");
            return db;
        }

        public byte[] ImageBytes(string name) => name != null && Images.TryGetValue(name, out var b64) ? Convert.FromBase64String(b64) : null;

        /// <summary>
        /// Next numeric id of a kind, above every numeric id already in use for it.
        /// </summary>
        public string NewId(string kind)
        {
            if (!_lastIds.TryGetValue(kind, out var last))
            {
                IEnumerable<string> ids = kind switch
                {
                    "user" => Users.Select(i => i.Id),
                    "friendship" => Friendships.Select(i => i.Id),
                    "location" => Locations.Select(i => i.Id),
                    "capture" => Captures.Select(i => i.Id),
                    "reaction" => Reactions.Select(i => i.Id),
                    "rating" => Ratings.Select(i => i.Id),
                    _ => Pictures.Select(i => i.Id),
                };
                last = ids.Select(i => int.TryParse(i, out var n) ? n : 0).DefaultIfEmpty(0).Max();
            }
            _lastIds[kind] = ++last;
            return last.ToString();
        }

        public PictureRec AddPicture(string owner, byte[] bytes)
        {
            var picture = new PictureRec { Id = NewId("picture"), Owner = owner, Bytes = bytes };
            Pictures.Add(picture);
            return picture;
        }

        public UserRec User(string id) => Users.FirstOrDefault(u => u.Id == id);
        public UserRec UserByEmail(string email) => Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));
        public CaptureRec Capture(string id) => Captures.FirstOrDefault(c => c.Id == id);
        public LocationRec Location(string id) => Locations.FirstOrDefault(l => l.Id == id);
        public SpecieRec Specie(string id) => Species.FirstOrDefault(s => s.Id == id);
        public PictureRec Picture(string id) => Pictures.FirstOrDefault(p => p.Id == id);

        /// <summary>
        /// The friendship still in force between two users (a request or accepted), either way round.
        /// </summary>
        public FriendshipRec ActiveFriendship(string a, string b) => Friendships.FirstOrDefault(f => (f.Relation == 1 || f.Relation == 2)
            && ((f.Requester == a && f.Receiver == b) || (f.Requester == b && f.Receiver == a)));

        public bool AreFriends(string a, string b) => ActiveFriendship(a, b)?.Relation == 2;

        /// <summary>
        /// Owners see their own captures; others by Share: 1 everyone, 2 accepted friends, 0 nobody.
        /// </summary>
        public bool CanSee(CaptureRec c, UserRec me) => c.Owner == me?.Id || c.Share == 1 || (c.Share == 2 && me != null && AreFriends(c.Owner, me.Id));

        public double AverageRating(string captureId) => Ratings.Where(r => r.Capture == captureId).Select(r => r.Score).DefaultIfEmpty(0).Average();

        public void DeleteCapture(CaptureRec c)
        {
            Captures.Remove(c);
            Pictures.RemoveAll(p => c.Pictures.Contains(p.Id));
            Reactions.RemoveAll(r => r.Capture == c.Id);
            Ratings.RemoveAll(r => r.Capture == c.Id);
            if (c.Location != null && !Captures.Any(o => o.Location == c.Location))
                Locations.RemoveAll(l => l.Id == c.Location);
            foreach (var u in Users.Where(u => u.BestFishCatch == c.Id))
                u.BestFishCatch = null;
        }

        #region Views (the JSON the app reads)

        public static object Ref(string id) => id == null ? null : new { Id = id };

        /// <summary>
        /// A user as others see it; the user itself also gets its e-mail, settings and other private fields.
        /// </summary>
        public object UserView(UserRec u, UserRec me)
        {
            if (u == null)
                return null;
            var self = u.Id == me?.Id;
            return new
            {
                u.Id,
                u.FirstName,
                u.Tussenvoegsel,
                u.LastName,
                Email = self ? u.Email : null,
                FishingCardNumber = self ? u.FishingCardNumber : null,
                u.Hometown,
                Birthday = self ? u.Birthday : default,
                u.Share,
                AcceptedConditions = self && u.AcceptedConditions,
                Settings = self ? u.Settings : null,
                Avatar = Ref(u.Avatar),
                BestFishCatch = Ref(u.BestFishCatch),
            };
        }

        public static object SpecieView(SpecieRec s) => s == null ? null : new { s.Id, s.Name, s.FoundIn };

        public static object LocationView(LocationRec l) => l == null ? null : new { l.Id, l.Latitude, l.Longitude, l.Share, l.FishSpotName };

        public object ReactionView(ReactionRec r, UserRec me) => new
        {
            r.Id,
            Commenter = UserView(User(r.Commenter), me),
            r.Contents,
            r.PublicationDateTime,
            r.ModificationDateTime,
            FishCatch = Ref(r.Capture),
        };

        /// <summary>
        /// A capture with its owner, pictures, reactions (newest first) and average rating; the
        /// location is left out for others when the owner does not share it.
        /// </summary>
        public object CaptureView(CaptureRec c, UserRec me) => new
        {
            c.Id,
            Owner = UserView(User(c.Owner), me),
            Pictures = c.Pictures.Select(Ref).ToArray(),
            Reactions = Reactions.Where(r => r.Capture == c.Id).OrderByDescending(r => r.PublicationDateTime).Select(r => ReactionView(r, me)).ToArray(),
            Location = c.ShareLocation || c.Owner == me?.Id ? LocationView(Location(c.Location)) : null,
            c.ShareLocation,
            c.Share,
            c.CaughtOn,
            c.Created,
            CaughtSpecies = SpecieView(Specie(c.Species)),
            c.AlternateSpeciesValue,
            c.Length,
            c.Weight,
            c.Depth,
            c.Bait,
            c.Notition,
            c.Special,
            Rating = AverageRating(c.Id),
        };

        /// <summary>
        /// An accepted friendship is shown with the caller as Requester, so the friend is always the Receiver.
        /// </summary>
        public object FriendshipView(FriendshipRec f, UserRec me)
        {
            var swap = f.Relation == 2 && f.Receiver == me.Id;
            return new
            {
                f.Id,
                Requester = UserView(User(swap ? f.Receiver : f.Requester), me),
                Receiver = UserView(User(swap ? f.Requester : f.Receiver), me),
                f.Relation,
                f.Created,
            };
        }

        #endregion
    }
}
