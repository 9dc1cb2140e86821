/*
 * Runs git reset with the caller's mode flag, such as --hard, and the target revision.
 */
namespace TalvaLio.Commands
{
    public class Reset : Command
    {
        public Reset(string repo, string revision, string mode)
        {
            WorkingDirectory = repo;
            Args = ["reset", mode, revision];
        }
    }
}
