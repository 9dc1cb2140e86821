/*
 * Runs git branch in the repository with whatever arguments the caller passes.
 */
namespace TalvaLio.Commands
{
    public class Branch : Command
    {
        public Branch(string repo, params string[] args)
        {
            WorkingDirectory = repo;
            Args = ["branch", .. args];
        }
    }
}
