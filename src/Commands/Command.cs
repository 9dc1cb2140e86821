/*
 * Starts git as a child process in WorkingDirectory with Args, and returns its exit code and
 * output. ReadToEnd is the blocking base. ReadToEndAsync runs it on the thread pool, and ExecAsync
 * turns a nonzero exit into an exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;

namespace TalvaLio.Commands
{
    /// <summary>
    /// Runs git in a folder. Each git call is a small subclass that fills Args.
    /// </summary>
    public class Command
    {
        public class ReadToEndResult
        {
            public int ExitCode { get; set; }
            public bool IsSuccess => ExitCode == 0;
            public string StdOut { get; set; }
            public string StdErr { get; set; }
        }

        public string WorkingDirectory { get; set; }

        public List<string> Args { get; set; } = new();

        public ReadToEndResult ReadToEnd()
        {
            var start = new ProcessStartInfo("git")
            {
                WorkingDirectory = WorkingDirectory,
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
            };

            // Nothing may wait for a terminal or an editor that the person can't see.
            start.Environment["GIT_TERMINAL_PROMPT"] = "0";
            start.Environment["GIT_EDITOR"] = "true";
            start.Environment["GIT_SEQUENCE_EDITOR"] = "true";
            start.Environment["GIT_MERGE_AUTOEDIT"] = "no";
            // Passed before the subcommand, core.quotepath=off makes git print non-ASCII paths as
            // UTF-8 text instead of octal escapes.
            start.ArgumentList.Add("-c");
            start.ArgumentList.Add("core.quotepath=off");
            foreach (var arg in Args)
                start.ArgumentList.Add(arg);

            using var proc = Process.Start(start)!;
            // Closing stdin means a git call that reads input gets end-of-file instead of waiting.
            proc.StandardInput.Close();
            // Stderr drains alongside stdout, because reading the pipes one after the other could
            // stall once git fills the unread one.
            var stderr = proc.StandardError.ReadToEndAsync();
            var stdout = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();

            // Stdout stays untrimmed for the parsers, while stderr is trimmed for messages.
            return new ReadToEndResult() { ExitCode = proc.ExitCode, StdOut = stdout, StdErr = stderr.Result.Trim() };
        }

        public Task<ReadToEndResult> ReadToEndAsync()
        {
            return Task.Run(ReadToEnd);
        }

        /// <summary>
        /// Runs off the UI thread; a failure throws with git's error text.
        /// </summary>
        public async Task ExecAsync()
        {
            var rs = await ReadToEndAsync();
            // Some git failures print only to stdout, so that text is used when stderr is empty.
            if (!rs.IsSuccess)
                throw new InvalidOperationException(string.IsNullOrEmpty(rs.StdErr) ? rs.StdOut.Trim() : rs.StdErr);
        }
    }
}
