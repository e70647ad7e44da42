/*
 * Integration test of CMS sync against the in-process Server, started on a port the system picks.
 * Module loading reads the test CMS configuration, which first points at a port where nothing
 * listens; the test then repoints it at the server and syncs repeatedly. SetRow posts rows to the
 * server's CMS paths, and the UpdateManager's finished event tells whether each sync changed any
 * data.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;
using Zaldenia.Core.Exceptions;
using Zaldenia.Core.SAL;

namespace Tests.Core
{
    [Collection("Modules")]
    public class CmsSyncTests
    {
        /// <summary>
        /// Keeps the last instance created in Current, so the test can change CmsUrl on the very
        /// instance the configuration uses.
        /// </summary>
        public class TestCmsConfigurationAttribute : CmsConfigurationAttribute
        {
            public static TestCmsConfigurationAttribute Current { get; private set; }

            public TestCmsConfigurationAttribute()
            {
                CmsUrl = "http://127.0.0.1:1/cms/";
                Current = this;
            }
        }

        /// <summary>
        /// Empty class that only carries the configuration attribute in the assembly passed to
        /// Modules.Load.
        /// </summary>
        [TestCmsConfiguration]
        public class CmsSettings
        {
        }

        [Syncable]
        public class FishSpot : IEntity
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// The second argument marks this table as the one whose locally saved rows survive a sync,
        /// as the last assertions show.
        /// </summary>
        [Syncable("spotnote", true)]
        public class SpotNote : IEntity
        {
            public string Id { get; set; }
            public string Text { get; set; }
        }

        [Fact]
        public async Task SyncSignsInStoresAndTakesChanges()
        {
            // Port 0 lets the system pick a free port; server.Urls holds the real address once
            // StartAsync has run.
            var server = Server.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            await server.StartAsync();
            try
            {
                var url = server.Urls.First() + "/cms/";
                using var http = new HttpClient();
                Task SetRow(string table, string json) => http.PostAsync(url + "SetRow/" + table, new StringContent(json, Encoding.UTF8, "application/json"));

                // At first the configuration's Cms URL is a local port where nothing listens: sign-in fails, and so does the sync.
                Stubs.Phone.DataFolder = Path.Combine(Path.GetTempPath(), "cmstests-" + Guid.NewGuid().ToString("N"));
                Assert.True(await Modules.Load(typeof(CmsSyncTests).Assembly, new[] { typeof(ZaldeniaCore), typeof(Database), typeof(Cms) }));
                Assert.False(await Cms.Authenticate());
                await Assert.ThrowsAsync<NotAuthenticatedException>(Cms.SyncCms);

                // UpdateManager is a non-public static property of Cms, so reflection reads it to
                // hook OnUpdateFinished.
                var manager = (UpdateManager)typeof(Cms).GetProperty("UpdateManager", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                UpdateFinishedEventArgs finished = null;
                manager.OnUpdateFinished += (sender, e) => finished = (UpdateFinishedEventArgs)e;
                // Fails the test unless the sync succeeded, and returns whether it changed data.
                async Task<bool> Sync()
                {
                    await Cms.SyncCms();
                    Assert.True(finished.Success);
                    return finished.DataChanged;
                }

                // Points the configuration at the running server, so the next sync can sign in.
                TestCmsConfigurationAttribute.Current.CmsUrl = url;
                await SetRow("spotnote", "{\"Id\":\"1\",\"Text\":\"first\"}");
                Assert.True(await Sync());
                Assert.True(Cms.IsAuthenticated);
                // Fish spots come from the rows the server already has; the note is the one just
                // posted.
                Assert.Equal(3, Cache.GetItems<FishSpot>().Count());
                Assert.Equal("first", Cache.GetItems<SpotNote>().Single().Text);

                // A second sync with nothing changed on the server reports no data change.
                Assert.False(await Sync());

                // A changed server row comes through; the incremental table keeps its own rows.
                await SetRow("fishspot", "{\"Id\":\"2\",\"Name\":\"Haringvliet Noord\"}");
                await SetRow("spotnote", "{\"Id\":\"1\",\"Text\":\"changed\"}");
                Modules.Database.SaveItem(new SpotNote { Id = "local", Text = "kept" });
                Assert.True(await Sync());
                Assert.Equal("Haringvliet Noord", Cache.GetItems<FishSpot>().Single(i => i.Id == "2").Name);
                // Ordered by Id, "1" comes before "local": the server's changed row and the local
                // row both remain.
                Assert.Equal(new[] { "changed", "kept" }, Cache.GetItems<SpotNote>().OrderBy(i => i.Id).Select(i => i.Text));
            }
            finally
            {
                // Stopping in finally frees the port even when an assertion fails.
                await server.StopAsync();
            }
        }
    }
}
