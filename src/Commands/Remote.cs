namespace TalvaLio.Commands
{
    /// <summary>
    /// `git remote remove|prune` of a remote.
    /// </summary>
    public class Remote : Command
    {
        public Remote(string repo, string verb, string name)
        {
            WorkingDirectory = repo;
            Args = ["remote", verb, name];
        }
    }
}
