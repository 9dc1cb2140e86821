/*
 * Lists the files git is told to assume unchanged and clears that mark from one file. Both calls
 * run git in the repository folder the constructor stores.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalvaLio.Commands
{
    public class AssumeUnchanged : Command
    {
        public AssumeUnchanged(string repo)
        {
            WorkingDirectory = repo;
        }

        /// <summary>
        /// `git ls-files -v` tags an assume-unchanged file with a lowercase letter; "h" is a tracked one.
        /// </summary>
        public async Task<List<string>> ListAsync()
        {
            Args = ["ls-files", "-v"];
            var files = new List<string>();
            foreach (var line in (await ReadToEndAsync()).StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                // Only the exact "h " tag counts. So "h src/a.cs" yields "src/a.cs", and "H
                // src/a.cs" is skipped.
                if (line.StartsWith("h "))
                    files.Add(line.Substring(2));
            }
            return files;
        }

        public Task RemoveAsync(string file)
        {
            // The "--" keeps a file whose name starts with a dash from being read as an option.
            Args = ["update-index", "--no-assume-unchanged", "--", file];
            return ExecAsync();
        }
    }
}
