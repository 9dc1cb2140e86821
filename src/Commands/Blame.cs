using System;
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class Blame : Command
    {
        public Blame(string repo, string file, string revision, bool ignoreWhitespace)
        {
            WorkingDirectory = repo;
            Args = ["blame", "--line-porcelain"];
            if (ignoreWhitespace)
                Args.Add("-w");
            Args.AddRange([revision, "--", file]);
        }

        /// <summary>
        /// Each line comes as a header naming its commit, then "key value" lines, then a tab and
        /// the content. A failure, such as a revision without the file, throws with git's error.
        /// </summary>
        public List<Models.BlameLine> Result()
        {
            var lines = new List<Models.BlameLine>();
            Models.BlameLine line = null;
            var rs = ReadToEnd();
            if (!rs.IsSuccess)
                throw new InvalidOperationException(rs.StdErr);

            foreach (var row in rs.StdOut.Split('\n'))
            {
                if (line == null)
                {
                    if (row.Length > 0)
                        line = new Models.BlameLine() { SHA = row.Substring(0, row.IndexOf(' ')) };
                }
                else if (row.StartsWith('\t'))
                {
                    line.Content = row.Substring(1).TrimEnd('\r');
                    lines.Add(line);
                    line = null;
                }
                else if (row.StartsWith("author "))
                {
                    line.Author = row.Substring(7);
                }
                else if (row.StartsWith("author-time "))
                {
                    line.Time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(row.Substring(12))).ToLocalTime().ToString("yyyy/MM/dd");
                }
            }
            return lines;
        }
    }
}
