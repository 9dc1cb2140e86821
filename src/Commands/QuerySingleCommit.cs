/*
 * Reads one commit's author, committer, times, subject and full message with git show -s. The
 * NUL-separated output is split into a Models.Commit. It returns null when fewer than ten fields
 * come back; empty output, for instance, splits into one field.
 */
using System;

namespace TalvaLio.Commands
{
    public class QuerySingleCommit : Command
    {
        public QuerySingleCommit(string repo, string sha)
        {
            WorkingDirectory = repo;
            Args = ["show", "-s", "--no-show-signature", "--format=%H%x00%P%x00%an%x00%ae%x00%at%x00%cn%x00%ce%x00%ct%x00%s%x00%B", sha];
        }

        public Models.Commit Result()
        {
            var parts = ReadToEnd().StdOut.Split('\0');
            if (parts.Length < 10)
                return null;

            // %B comes last because the body may hold newlines; Trim removes the blank lines and
            // the newline at its ends.
            return new Models.Commit()
            {
                SHA = parts[0],
                Parents = new(parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)),
                Author = parts[2],
                AuthorEmail = parts[3],
                AuthorTime = ulong.Parse(parts[4]),
                Committer = parts[5],
                CommitterEmail = parts[6],
                CommitterTime = ulong.Parse(parts[7]),
                Subject = parts[8],
                Message = parts[9].Trim(),
            };
        }
    }
}
