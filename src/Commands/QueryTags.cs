using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class QueryTags : Command
    {
        public QueryTags(string repo)
        {
            WorkingDirectory = repo;
            Args = ["for-each-ref", "--sort=-creatordate", "--format=%(refname:lstrip=2)%00%(objectname)%00%(*objectname)%00%(contents:subject)", "refs/tags"];
        }

        public List<Models.Tag> Result()
        {
            var tags = new List<Models.Tag>();
            foreach (var line in ReadToEnd().StdOut.Split('\n', System.StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split('\0');
                if (parts.Length == 4)
                    // An annotated tag points at the tag object; the commit is its peeled name.
                    tags.Add(new Models.Tag() { Name = parts[0], SHA = string.IsNullOrEmpty(parts[2]) ? parts[1] : parts[2], Message = parts[3] });
            }
            return tags;
        }
    }
}
