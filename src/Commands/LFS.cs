/*
 * Runs git lfs prune or git lfs pull on a repository. Each method sets Args and then executes, so
 * one instance can run either command.
 */
using System.Threading.Tasks;

namespace TalvaLio.Commands
{
    public class LFS : Command
    {
        public LFS(string repo)
        {
            WorkingDirectory = repo;
        }

        public Task PruneAsync()
        {
            Args = ["lfs", "prune"];
            return ExecAsync();
        }

        public Task PullAsync(string remote)
        {
            Args = ["lfs", "pull", remote];
            return ExecAsync();
        }
    }
}
