/*
 * Changes a submodule's recorded URL or tracked branch through git submodule set-url and
 * set-branch.
 */
using System.Threading.Tasks;

namespace TalvaLio.Commands
{
    public class Submodule : Command
    {
        public Submodule(string repo)
        {
            WorkingDirectory = repo;
        }

        public Task SetUrlAsync(string path, string url)
        {
            // '--' ends the options, so a path beginning with a dash is still read as a path.
            Args = ["submodule", "set-url", "--", path, url];
            return ExecAsync();
        }

        /// <summary>
        /// An empty branch goes back to the remote's default.
        /// </summary>
        public Task SetBranchAsync(string path, string branch)
        {
            Args = string.IsNullOrEmpty(branch)
                ? ["submodule", "set-branch", "--default", "--", path]
                : ["submodule", "set-branch", "--branch", branch, "--", path];
            return ExecAsync();
        }
    }
}
