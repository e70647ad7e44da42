// Example: a caller of Zaldenia.Core's Cms module; syncs from the Cms at the given URL into a data folder and prints what changed.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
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

    /// <summary>
    /// A Cms table taken incrementally when its change date moves: the rows sent are saved over the stored ones.
    /// </summary>
    [Syncable("spotreport", true)]
    public class SpotReport : IEntity
    {
        public string Id { get; set; }
        public string Text { get; set; }
    }

    public static class Program
    {
        internal static string CmsUrl;

        public static async Task<int> Main(string[] args)
        {
            var at = Array.IndexOf(args, "--data");
            if (at >= 0 && at + 1 < args.Length)
            {
                Stubs.Phone.DataFolder = Path.GetFullPath(args[at + 1]);
            }

            CmsUrl = (args.FirstOrDefault(i => i.StartsWith("http")) ?? "http://127.0.0.1:5080/cms").TrimEnd('/') + "/";
            await Modules.Load(typeof(Program).Assembly, new[] { typeof(ZaldeniaCore), typeof(Cms) });
            if (!Cms.IsAuthenticated)
            {
                Console.WriteLine("Could not sign in at " + CmsUrl);
                return 1;
            }

            // The client id is the stored one when the data folder holds an earlier sign-in.
            Console.WriteLine("Signed in as client " + Cms.AuthenticationId);
            var before = Rows();
            await Cms.SyncCms();
            var changed = Rows().Except(before).ToList();
            Console.WriteLine(changed.Count == 0 ? "Sync: no change" : "Sync stored:");
            foreach (var row in changed)
            {
                Console.WriteLine("  " + row);
            }

            return 0;
        }

        private static string[] Rows()
        {
            return Cache.GetItems<FishSpot>().Select(i => $"fishspot {i.Id}: {i.Name} ({i.Latitude}, {i.Longitude})")
                .Concat(Cache.GetItems<SpotReport>().Select(i => $"spotreport {i.Id}: {i.Text}"))
                .OrderBy(i => i)
                .ToArray();
        }
    }
}
