/*
 * Reads the Lockdown.cs source and collects every PowerShell command name passed to AddCommand.
 * For each one, it checks that a matching .ps1 file exists in the Script folder beside the test
 * binaries, and that the script's param block declares exactly the parameters the C# code passes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace LockdownSetting.Tests
{
    public class ScriptContractTests
    {
        [Fact]
        public void EveryCommandLockdownInvokes_HasAScriptWithTheSameParameters()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder until a parent contains
            // LockdownSetting/Lockdown.cs. If no parent contains it, the directory eventually
            // becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "LockdownSetting", "Lockdown.cs")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            string source = File.ReadAllText(Path.Combine(dir, "LockdownSetting", "Lockdown.cs"));
            // Group 1 captures the command name. Group 2 captures everything up to the next
            // AddCommand( or ps.Commands, which is where that command's AddParameter calls appear.
            // Names ending in -ExecutionPolicy are excluded.
            var commands = Regex.Matches(source, @"AddCommand\(""([^""]+)""\)((?:(?!AddCommand\(|ps\.Commands).)*)", RegexOptions.Singleline).Cast<Match>()
                .Where(m => !m.Groups[1].Value.EndsWith("-ExecutionPolicy")).ToList();
            // Distinct names are counted, but every occurrence of a command is checked in the loop
            // below.
            Assert.Equal(21, commands.Select(m => m.Groups[1].Value).Distinct().Count());

            foreach (Match command in commands)
            {
                string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Script", command.Groups[1].Value + ".ps1");
                Assert.True(File.Exists(script), script);
                // The block is read only up to the first closing parenthesis, so any parameter
                // declared after one would not be seen.
                string paramBlock = Regex.Match(File.ReadAllText(script), @"param\(([^)]*)\)", RegexOptions.IgnoreCase).Groups[1].Value;
                var declared = Regex.Matches(paramBlock, @"\$(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().OrderBy(x => x);
                var passed = Regex.Matches(command.Groups[2].Value, @"AddParameter\(""(\w+)""").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().OrderBy(x => x);
                // Both lists are de-duplicated and sorted, so order and repeats do not matter; a
                // parameter missing on either side fails the test.
                Assert.Equal(passed, declared);
            }
        }
    }
}
