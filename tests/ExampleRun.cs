using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>Runs the start (example/) as the player does: commands typed one per line, the printed screens back.</summary>
    class ExampleRun
    {
        /// <summary>What it printed before the first command, then after each command in turn.</summary>
        public string[] Steps;
        /// <summary>What the ad SDK's native stand-in traced on stderr.</summary>
        public string Native;

        public static ExampleRun Play(string commands, params string[] args) { return PlayAgainst(null, commands, args); }

        /// <summary>The same, with the game posting to <paramref name="domain"/> instead of the start's own server stand-in.</summary>
        public static ExampleRun PlayAgainst(string domain, string commands, params string[] args)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
            foreach (string a in new[] { "--device", "test-" + Guid.NewGuid().ToString("N"), "--prefs", Path.GetTempFileName() }.Concat(args))
            {
                start.ArgumentList.Add(a);
            }
            if (domain == null) start.Environment.Remove("ANSWER_API_DOMAIN");
            else start.Environment["ANSWER_API_DOMAIN"] = domain;
            start.Environment["TXAD_STUB_LOG"] = "1";
            using (Process p = Process.Start(start))
            {
                Task<string> err = p.StandardError.ReadToEndAsync();
                p.StandardInput.Write(string.Join("\n", commands.Split(';')) + "\n");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.DoesNotContain("[Exception]", output);
                return new ExampleRun { Steps = output.Split("\n> "), Native = err.Result };
            }
        }
    }
}
