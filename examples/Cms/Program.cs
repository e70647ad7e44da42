// Example: a caller of Zaldenia.Core's Cms module; syncs twice from the Cms at the given URL and prints what it stored.
using System;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;
using Zaldenia.Core.SAL;

namespace CmsExample
{
    /// <summary>
    /// The Cms configuration: the URL from the command line, and the database module the Cms loads.
    /// </summary>
    public class ExampleCmsConfigurationAttribute : CmsConfigurationAttribute
    {
        public ExampleCmsConfigurationAttribute()
        {
            CmsUrl = Program.CmsUrl;
            DatabaseType = typeof(Database);
        }
    }

    /// <summary>
    /// A Cms table, downloaded whole when its change date moves.
    /// </summary>
    [ExampleCmsConfiguration]
    [Syncable]
    public class FishSpot : IEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public static class Program
    {
        internal static string CmsUrl;

        public static async Task<int> Main(string[] args)
        {
            CmsUrl = (args.Length > 0 ? args[0] : "http://127.0.0.1:5080/cms").TrimEnd('/') + "/";
            await Modules.Load(typeof(Program).Assembly, new[] { typeof(ZaldeniaCore), typeof(Cms) });
            if (!Cms.IsAuthenticated)
            {
                Console.WriteLine("Could not sign in at " + CmsUrl);
                return 1;
            }

            await Cms.SyncCms();
            Console.WriteLine("First sync stored:");
            foreach (var spot in Cache.GetItems<FishSpot>().OrderBy(i => i.Id))
            {
                Console.WriteLine($"  {spot.Id}: {spot.Name} ({spot.Latitude}, {spot.Longitude})");
            }

            // A sync that finds a change stores the table's new change date.
            var dates = ChangeDates();
            await Cms.SyncCms();
            Console.WriteLine(ChangeDates() == dates ? "Second sync: no change" : "Second sync: changed");
            return 0;
        }

        private static string ChangeDates()
        {
            return string.Join(",", Cache.GetItems<UpdateDeviceEntity>().OrderBy(i => i.Table).Select(i => i.Table + "=" + i.EditDate.Ticks));
        }
    }
}
