/*
 * Builds git rebase onto the given revision, adding --autostash and --no-verify before it when
 * asked.
 */
namespace TalvaLio.Commands
{
    public class Rebase : Command
    {
        public Rebase(string repo, string on, bool autoStash, bool noVerify)
        {
            WorkingDirectory = repo;
            Args = ["rebase"];
            if (autoStash)
                Args.Add("--autostash");
            if (noVerify)
                Args.Add("--no-verify");
            Args.Add(on);
        }
    }
}
