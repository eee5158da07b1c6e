// Stand-in for the family portal API server, run alone: serves on the URL given (default
// http://127.0.0.1:5080/); stdin commands: maintenance on|off, min-version "x.y.z (nnnnn)", quit.
using System;
using System.Threading;

namespace Titan.Api
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var api = new FamilyApi();
            Console.WriteLine($"[api] family portal API stand-in on {api.Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/")}");
            var quit = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                quit.Set();
            };
            new Thread(() =>
            {
                for (string line; !quit.IsSet && (line = Console.ReadLine()) != null;)
                {
                    line = line.Trim();
                    if (line == "quit")
                        quit.Set();
                    else if (line is "maintenance on" or "maintenance off")
                        api.Maintenance = line.EndsWith("on");
                    else if (line.StartsWith("min-version "))
                        api.MinimumVersion = line.Substring(12).Trim().Trim('"');
                    else if (line != "")
                        Console.WriteLine("[api] commands: maintenance on|off, min-version \"x.y.z (nnnnn)\", quit");
                    else
                        continue;
                    Console.WriteLine($"[api] maintenance {(api.Maintenance ? "on" : "off")}, minimum version {api.MinimumVersion}");
                }
            }) { IsBackground = true }.Start();
            quit.Wait();
            api.Stop();
        }
    }
}
