using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>The app, the device and the phone (its data folder, network and time zone) are one a process: their tests run alone.</summary>
    [CollectionDefinition("Android host", DisableParallelization = true)]
    public class AndroidHostCollection
    {
    }

    /// <summary>
    /// Starts the server stand-in with fresh seed data on one loopback port (the app's host setting points
    /// there) and the app on the device, in this process.
    /// </summary>
    public static class AppSession
    {
        static readonly int Port = FreePort();
        static WebApplication server;

        public static string Url => "http://127.0.0.1:" + Port;

        public static Stubs.Device Start(string dataDir = null)
        {
            Environment.SetEnvironmentVariable("CYVETO_HOST", Url);
            if (server == null)
            {
                server = Server.Program.Build(new[] { "--urls", Url });
                server.StartAsync().Wait();
            }

            return Stubs.Device.Start(dataDir);
        }

        /// <summary>Fresh server data for the next test.</summary>
        public static void Reset()
        {
            server?.StopAsync().Wait();
            server = null;
        }

        public static Stubs.Device SignIn(string email = "jan@example.com", string password = "Snoek2024!")
        {
            Reset();
            var device = Start();
            var screen = device.Screen();
            for (var i = 0; i < 300 && !screen.Contains("== LoginActivity ==") && !screen.Contains("== MainActivity =="); i++)
            {
                Thread.Sleep(100);
                screen = device.Screen();
            }

            // An earlier test that ended signed in left its account in this process.
            if (!screen.Contains("== LoginActivity =="))
            {
                SignOut(device);
            }

            screen = WaitFor(device, "== LoginActivity ==");
            device.Type(Number(screen, "hint=\"E-mailadres\""), email);
            device.Type(Number(screen, "hint=\"Wachtwoord\""), password);
            device.Tap(Number(screen, "\"Inloggen\"", before: true));
            WaitFor(device, "== MainActivity ==");
            return device;
        }

        /// <summary>
        /// Signs out through the menu: the signed-in account lives on in this process, so the next start would
        /// skip the sign-in screen.
        /// </summary>
        public static void SignOut(Stubs.Device device)
        {
            var screen = device.Tap(Number(WaitFor(device, "IconMenu"), "IconMenu", before: true));
            screen = device.Tap(Number(screen, "\"Uitloggen\"", before: true));
            screen = screen.Substring(screen.LastIndexOf("== dialog"));
            device.Tap(Number(screen, "\"Uitloggen\"", before: true));
            WaitFor(device, "== LoginActivity ==");
        }

        /// <summary>An HTTP client of the server signed in as the user (token/basic, then the token header).</summary>
        public static HttpClient Client(string email = "jan@example.com", string password = "Snoek2024!")
        {
            var http = new HttpClient { BaseAddress = new Uri(Url + "/") };
            var basic = Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password));
            var login = new HttpRequestMessage(HttpMethod.Post, "token/basic") { Headers = { Authorization = new AuthenticationHeaderValue("Basic", basic) } };
            var token = (string)JsonNode.Parse(http.Send(login).Content.ReadAsStringAsync().Result)["TokenKey"];
            http.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "token=" + token);
            return http;
        }

        /// <summary>What the server answers the user for GET path, as JSON.</summary>
        public static JsonNode Get(string path, string email = "jan@example.com", string password = "Snoek2024!")
        {
            using var http = Client(email, password);
            return JsonNode.Parse(http.GetStringAsync(path).Result);
        }

        /// <summary>The seed's image of that name, written to a new temporary JPEG file for `pick`.</summary>
        public static string SeedPhoto(string name, out byte[] photo)
        {
            var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
            photo = Convert.FromBase64String((string)seed["Images"][name]);
            var file = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid() + ".jpg");
            File.WriteAllBytes(file, photo);
            return file;
        }

        /// <summary>The screen once it holds the text (tries for thirty seconds).</summary>
        public static string WaitFor(Stubs.Device device, string text)
        {
            var screen = device.Screen();
            for (var i = 0; i < 300 && !screen.Contains(text); i++)
            {
                Thread.Sleep(100);
                screen = device.Screen();
            }

            Assert.Contains(text, screen);
            return screen;
        }

        /// <summary>
        /// The number of the line holding the text, or with before, of the nearest numbered line above it
        /// (a tappable row whose text sits in a child).
        /// </summary>
        public static int Number(string screen, string text, bool before = false)
        {
            var lines = screen.Split('\n');
            var at = Array.FindIndex(lines, l => l.Contains(text));
            Assert.True(at >= 0, "not on screen: " + text);
            for (var i = at; i >= 0; i--)
            {
                var line = lines[i].TrimStart();
                if (line.StartsWith("["))
                {
                    return int.Parse(line.Substring(1, line.IndexOf(']') - 1));
                }

                if (!before)
                {
                    break;
                }
            }

            throw new Xunit.Sdk.XunitException("no number for: " + text);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
