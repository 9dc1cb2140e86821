/*
 * Lists tag names, newest first by creator date. lstrip=2 strips refs/tags/, and each output line
 * becomes a Models.Tag.
 */
using System;
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class QueryTags : Command
    {
        public QueryTags(string repo)
        {
            WorkingDirectory = repo;
            Args = ["for-each-ref", "--sort=-creatordate", "--format=%(refname:lstrip=2)", "refs/tags"];
        }

        public List<Models.Tag> Result()
        {
            var tags = new List<Models.Tag>();
            foreach (var line in ReadToEnd().StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
                tags.Add(new Models.Tag() { Name = line });
            return tags;
        }
    }
}
