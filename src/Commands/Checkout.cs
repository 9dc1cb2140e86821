using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalvaLio.Commands
{
    /// <summary>
    /// `git checkout`, doing with the local changes what the person chose.
    /// </summary>
    public class Checkout : Command
    {
        public Checkout(string repo, List<string> args)
        {
            WorkingDirectory = repo;
            Args = ["checkout", .. args];
        }

        /// <summary>
        /// Whether tracked files have changes; untracked files don't stand in a checkout's way. The
        /// read takes no index lock, so a checkout started meanwhile is not refused.
        /// </summary>
        public static bool HasLocalChanges(string repo)
        {
            return new Command() { WorkingDirectory = repo, Args = ["--no-optional-locks", "status", "--porcelain", "--untracked-files=no"] }.ReadToEnd().StdOut.Trim().Length > 0;
        }

        /// <summary>
        /// Checks out with args, then runs the git calls in then. Local changes stay as they are, are
        /// stashed before and popped after it all, or are thrown away with -f.
        /// </summary>
        public static async Task RunAsync(string repo, Models.DealWithLocalChanges method, List<string> args, params List<string>[] then)
        {
            if (method == Models.DealWithLocalChanges.Discard)
                args.Insert(0, "-f");

            // With nothing to stash, the pop would take an older stash.
            var stash = method == Models.DealWithLocalChanges.StashAndReapply && await Task.Run(() => HasLocalChanges(repo));
            if (stash)
                await new Stash(repo).PushAsync();

            try
            {
                await new Checkout(repo, args).ExecAsync();
                foreach (var next in then)
                    await new Command() { WorkingDirectory = repo, Args = next }.ExecAsync();
            }
            finally
            {
                if (stash)
                    await new Stash(repo).PopAsync();
            }
        }
    }
}
