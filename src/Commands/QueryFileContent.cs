using System.Diagnostics;
using System.IO;

namespace TalvaLio.Commands
{
    public class QueryFileContent : Command
    {
        public QueryFileContent(string repo, string revision, string file)
        {
            WorkingDirectory = repo;
            Args = ["show", $"{revision}:{file}"];
        }

        /// <summary>
        /// The bytes as stored, where ReadToEnd would decode them as text; empty where the file
        /// doesn't exist at the revision.
        /// </summary>
        public byte[] Result()
        {
            // Git's error, a line at most, fits the unread pipe.
            var start = new ProcessStartInfo("git") { WorkingDirectory = WorkingDirectory, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var arg in Args)
                start.ArgumentList.Add(arg);

            using var proc = Process.Start(start)!;
            using var data = new MemoryStream();
            proc.StandardOutput.BaseStream.CopyTo(data);
            proc.WaitForExit();
            return proc.ExitCode == 0 ? data.ToArray() : [];
        }
    }
}
