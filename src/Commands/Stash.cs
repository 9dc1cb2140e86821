/*
 * Runs one git stash subcommand per method: push, pop, apply, drop or clear. Each method replaces
 * Args before executing, so one instance can be reused for several calls, one at a time.
 */
using System.Threading.Tasks;

namespace TalvaLio.Commands
{
    public class Stash : Command
    {
        public Stash(string repo)
        {
            WorkingDirectory = repo;
        }

        public Task PushAsync()
        {
            Args = ["stash", "push"];
            return ExecAsync();
        }

        public Task PopAsync()
        {
            Args = ["stash", "pop"];
            return ExecAsync();
        }

        public Task ApplyAsync(string name, bool restoreIndex)
        {
            // --index also restores what was staged when the stash was made.
            Args = restoreIndex ? ["stash", "apply", "--index", name] : ["stash", "apply", name];
            return ExecAsync();
        }

        public Task DropAsync(string name)
        {
            Args = ["stash", "drop", name];
            return ExecAsync();
        }

        public Task ClearAsync()
        {
            Args = ["stash", "clear"];
            return ExecAsync();
        }
    }
}
