/*
 * Tests of app rules: how a request builds its query string, how filter options turn into request
 * parameters, the short labels for elapsed time, and a round trip through secure storage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyveTo.Core;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.Controllers;
using CyveTo.Core.SAL.Requests;
using Xunit;

namespace Tests.App
{
    public class AppRuleTests
    {
        [Fact]
        public void ParameterStringKeepsOrderAndFormatsValues()
        {
            var request = new ListRequest
            {
                Page = 2,
                PageSize = 30,
                Parameters = new Dictionary<string, object> { { "name", "bob" }, { "haspicture", true }, { "lat", 2.5 } }
            };

            // Parameters keep insertion order and come before page and pagesize; true is written
            // lowercase and 2.5 with a dot. A request with nothing set gives an empty string, not
            // a lone "?".
            Assert.Equal("?name=bob&haspicture=true&lat=2.5&page=2&pagesize=30", request.GetParameterString());
            Assert.Equal(string.Empty, new BaseRequest().GetParameterString());
        }

        [Fact]
        public void FilterPrefersSpecieOverCustomSpecies()
        {
            // With a specie selected only species is sent; the custom species flag is dropped.
            var both = new FilterOptions { FilterSpecie = true, SelectedSpecie = new Specie { Id = "s1" }, FilterCustomSpecies = true };
            Assert.Equal(new Dictionary<string, object> { { "species", "s1" } }, both.ToParameters());

            // Without a selected specie the custom species flag is sent instead, and the image
            // filter adds haspicture.
            var custom = new FilterOptions { FilterSpecie = true, FilterCustomSpecies = true, FilterWithImage = true };
            Assert.Equal(new Dictionary<string, object> { { "hascustomspecies", true }, { "haspicture", true } }, custom.ToParameters());

            Assert.Empty(new FilterOptions().ToParameters());
        }

        [Fact]
        public void FilterPeriodSendsUnixRangeIncludingEndDay()
        {
            var end = new DateTime(2019, 5, 5, 0, 0, 0, DateTimeKind.Utc);
            var parameters = new FilterOptions { FilterPeriod = true, EndDate = end }.ToParameters();

            // StartDate is left unset, so start is the fixed value asserted here.
            Assert.Equal(946684800L, parameters["start"]);
            // End is one day after EndDate, so the range covers the whole end day.
            Assert.Equal(end.AddDays(1).ToUnixTime(), parameters["end"]);
        }

        [Fact]
        public void DiffForHumansGivesDutchShortLabels()
        {
            var now = DateTime.Now;
            // A time in the future gives 0 seconds.
            Assert.Equal("0 sec", now.AddMinutes(5).DiffForHumans());
            // Five hours and twenty minutes ago shows whole hours only: "5 uur".
            Assert.Equal("5 uur", now.AddHours(-5).AddMinutes(-20).DiffForHumans());
            // Thirty hours ago counts as one day, in the singular.
            Assert.Equal("1 dag", now.AddHours(-30).DiffForHumans());
            Assert.Equal("3 dagen", now.AddDays(-3).AddHours(-1).DiffForHumans());
            // Nine days ago is past the relative labels and falls back to the dd/MM/yy HH:mm date.
            Assert.Equal(now.AddDays(-9).ToString("dd/MM/yy HH:mm"), now.AddDays(-9).DiffForHumans());
            Assert.Equal(string.Empty, ((DateTime?)null).DiffForHumans());
        }

        [Fact]
        public async Task SecureStorageRoundTripsAndMissingIsDefault()
        {
            // A unique key per run keeps runs apart; Clear removes it at the end.
            var name = "test_" + Guid.NewGuid().ToString("N");
            Assert.True(await SecureStorageController.Instance.Save(name, new LoginCredentials { Email = "a@b.nl", Password = "geheim" }));

            var read = await SecureStorageController.Instance.Get<LoginCredentials>(name);
            Assert.Equal("a@b.nl", read.Email);
            Assert.Equal("geheim", read.Password);

            // A key never saved reads as null rather than throwing.
            Assert.Null(await SecureStorageController.Instance.Get<LoginCredentials>(name + "_missing"));
            await SecureStorageController.Instance.Clear(name);
            Assert.Null(await SecureStorageController.Instance.Get<LoginCredentials>(name));
        }
    }
}
