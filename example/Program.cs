// Console start of the game: reads the options, starts Host and plays the commands read from stdin.
using System;
using System.Globalization;

static class Program
{
    static void Main(string[] args)
    {
        bool debug = false;
        int? seed = null;
        string prefs = "prefs.txt", banner = null;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--debug-build": debug = true; break;
                case "--seed": seed = int.Parse(args[++i]); break;
                case "--prefs": prefs = args[++i]; break;
                case "--banner-url": banner = args[++i]; break;
                case "--identifier": Host.Identifier = args[++i]; break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return;
            }
        }
        Host.Start(debug, seed, prefs, banner);
        Print(Host.Sounds());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            if (a[0] == "quit") break;
            try
            {
                Print(a[0] switch
                {
                    "click" when a.Length > 1 => Host.Click(a[1]),
                    "tap" when a.Length > 2 => Host.Tap(F(a[1]), F(a[2])),
                    "axis" when a.Length > 2 => Host.Axis(a[1], F(a[2])),
                    "wait" when a.Length > 1 => Host.Wait(F(a[1])),
                    "show" => Host.Screen(),
                    _ => "commands: click NAME, tap X Y, axis NAME VALUE, wait SECONDS, show, quit",
                });
            }
            catch (FormatException) { Console.WriteLine("bad number in: " + line); }
            catch (Exception e) { Console.WriteLine("error: " + e); }
            Print(Host.Sounds());
        }
        Host.Quit();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Print(string s)
    {
        if (!string.IsNullOrEmpty(s)) Console.WriteLine(s.TrimEnd());
    }
}
