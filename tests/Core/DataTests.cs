/*
 * Tests of the data cache over a SQLite database in a fresh temporary folder, loaded through
 * Modules: saving, replacing, generated keys, deleting, and reads after the cache is cleared.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SQLite.Net.Attributes;
using Xunit;
using Zaldenia.Core;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;

namespace Tests.Core
{
    [Collection("Modules")]
    public class DataTests
    {
        public class Note : IEntity
        {
            /// <summary>
            /// The primary key lets rows be replaced and deleted by Id.
            /// </summary>
            [PrimaryKey]
            public string Id { get; set; }
            public string Text { get; set; }
        }

        private static async Task<string> LoadModules()
        {
            // A new folder per call, so each run starts with an empty database file.
            Stubs.Phone.DataFolder = Path.Combine(Path.GetTempPath(), "datatests-" + Guid.NewGuid().ToString("N"));
            Assert.True(await Modules.Load(typeof(DataTests).Assembly, new[] { typeof(ZaldeniaCore), typeof(Database) }));
            return Stubs.Phone.DataFolder;
        }

        [Fact]
        public async Task DataCacheReadsBackWhatWasStored()
        {
            var folder = await LoadModules();

            Modules.DataCache.SaveItems(new[] { new Note { Id = "a", Text = "old" } }, false);
            Assert.Single(Cache.GetItems<Note>());
            // The save reached the database file in the data folder.
            Assert.True(File.Exists(Path.Combine(folder, "Tests.db3")));

            // Replacing drops the rows the list does not name, and the cache sees it.
            Modules.DataCache.SaveItems(new[] { new Note { Id = "b", Text = "new" } }, true);
            Assert.Equal("b", Cache.GetItems<Note>().Single().Id);

            // A row saved without a key gets one, and can be deleted by it.
            var keyless = new Note { Text = "keyless" };
            keyless.Save();
            Assert.Equal(2, Cache.GetItems<Note>().Count());
            // Deletes by the generated key, leaving only the row with Id "b".
            Cache.DeleteItem(Cache.GetItems<Note>().Single(i => i.Id == keyless.Id));

            // After the cache is dropped, reads come from the database, which still holds "new"
            // and not the deleted row.
            Cache.ClearCache();
            Assert.Equal("new", Cache.GetItems<Note>().Single().Text);

            Database.ClearTable<Note>();
            // Clearing the table empties the cache as well.
            Assert.Empty(Cache.GetItems<Note>());
        }
    }
}
