// The device's console: starts the app, reads a person's commands from standard input and prints the screen.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Stubs
{
    static class Program
    {
        static readonly object Out = new object();

        const string Help = "commands: tap N | type N TEXT | back | pick FILE | map N LAT LON | gps LAT LON | network on|off | scroll N | pull N | deny | screen | quit";

        static int Main(string[] args)
        {
            var at = Array.IndexOf(args, "--data");
            Phone.IsConnected = Array.IndexOf(args, "--offline") < 0;
            var device = Device.Start(at >= 0 && at + 1 < args.Length ? args[at + 1] : null);
            Console.WriteLine(Help);
            Print(device.Screen());
            using (new Timer(_ => Print(device.Changed()), null, 250, 250))
            {
                string line;
                while (!device.Closed && (line = Console.ReadLine()) != null)
                {
                    var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 0)
                    {
                        continue;
                    }

                    if (words[0] == "quit")
                    {
                        break;
                    }

                    try
                    {
                        Print(Run(device, words));
                    }
                    catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException || e is IndexOutOfRangeException || e is IOException)
                    {
                        Print("? " + e.Message + Environment.NewLine);
                    }
                }
            }

            device.Quit();
            return 0;
        }

        static string Run(Device device, string[] words)
        {
            switch (words[0])
            {
                case "tap":
                    return device.Tap(int.Parse(words[1]));
                case "type":
                    return device.Type(int.Parse(words[1]), words.Length > 2 ? words[2] : "");
                case "back":
                    return device.Back();
                case "pick":
                    return device.Pick(string.Join(" ", words, 1, words.Length - 1));
                case "map":
                    var position = words[2].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    return device.Map(int.Parse(words[1]), Number(position[0]), Number(position[1]));
                case "gps":
                    return device.Gps(Number(words[1]), Number(words[2]));
                case "network":
                    return device.Network(words[1] == "on" ? true : words[1] == "off" ? false : throw new FormatException("network on or off"));
                case "scroll":
                    return device.Scroll(int.Parse(words[1]));
                case "pull":
                    return device.Pull(int.Parse(words[1]));
                case "deny":
                    return device.Deny();
                case "screen":
                    return device.Screen();
                default:
                    throw new FormatException(Help);
            }
        }

        static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

        static void Print(string text)
        {
            if (text == null)
            {
                return;
            }

            lock (Out)
            {
                Console.Write(text);
                Console.Out.Flush();
            }
        }
    }
}
