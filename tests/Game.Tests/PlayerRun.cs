/*
 * Each Run starts Player.dll under dotnet as a child process, writes the script to its standard
 * input and returns everything it printed. GAME_SETTINGS passes the Settings folder, so successive
 * runs on one PlayerRun share saved state.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Game.Tests
{
    /// Runs the Player as a user does: a command script on standard input, its output read back.
    public sealed class PlayerRun
    {
        /// <summary>
        /// Unique for each instance. Only the path is made here; nothing in this class creates the
        /// folder.
        /// </summary>
        public string Settings { get; } = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public string Run(string script, params (string, string)[] env)
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.Environment["GAME_SETTINGS"] = Settings;
            foreach (var (name, value) in env) start.Environment[name] = value;
            using var process = Process.Start(start);
            // Standard error is read asynchronously while standard output is read to the end, so
            // neither pipe can fill and block the child.
            var error = process.StandardError.ReadToEndAsync();
            // Carriage returns are stripped so Windows line endings never reach the Player.
            // Closing input then marks the end of the script.
            process.StandardInput.Write(script.Replace("\r", ""));
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // Error text is appended after all of the output, not interleaved with it.
            return output + error.Result;
        }
    }
}
