using System;
using System.Diagnostics;
using System.IO;

namespace Titan.Tests
{
    /// <summary>
    /// Runs the start command (the device shell with the API stand-in) on a piped script, as a user
    /// would, and returns what it printed.
    /// </summary>
    public static class DeviceRun
    {
        public const string SignIn = "type et_email parent@example.com\ntype et_password Passw0rd!\ntap btn_login\n";

        public static string Run(string script, string appData = null, string options = "")
        {
            var shell = Path.Combine(AppContext.BaseDirectory, "Stubs.Device.dll");
            var start = new ProcessStartInfo("dotnet", $"\"{shell}\" --app-data \"{appData ?? NewAppData()}\" {options}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory
            };
            using var process = Process.Start(start);
            var errors = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEndAsync();
            if (!process.WaitForExit(180000))
                process.Kill(true);
            return output.Result + errors.Result;
        }

        public static string NewAppData() => Directory.CreateTempSubdirectory("titan-device-").FullName;

        /// <summary>What was printed after the given input line (its last occurrence).</summary>
        public static string After(this string output, string input)
        {
            var i = output.LastIndexOf("> " + input, StringComparison.Ordinal);
            return i < 0 ? "" : output.Substring(i);
        }
    }
}
