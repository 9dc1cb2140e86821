/*
 * Builds git push for one remote and a list of refs. With delete set, --delete comes before the
 * refs, so all of them are deleted on the remote.
 */
using System.Collections.Generic;

namespace TalvaLio.Commands
{
    public class Push : Command
    {
        public Push(string repo, string remote, IEnumerable<string> refs, bool delete)
        {
            WorkingDirectory = repo;
            Args = ["push", remote];
            if (delete)
                Args.Add("--delete");
            Args.AddRange(refs);
        }
    }
}
