/*
 * Confirms creating a repository at a path, carrying a Reason for the view. It then runs git init
 * there and opens the result in the launcher.
 */
using System.IO;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class Init : Popup
    {
        public string TargetPath { get; }

        public string Reason { get; }

        public Init(Launcher launcher, string path, string reason)
        {
            _launcher = launcher;
            TargetPath = path;
            Reason = reason;
        }

        public override async Task<bool> Sure()
        {
            await new Commands.Command() { WorkingDirectory = TargetPath, Args = ["init", TargetPath] }.ExecAsync();
            // A path ending in a separator opens under the same full path as one without the
            // separator.
            _launcher.OpenRepository(Path.GetFullPath(TargetPath).TrimEnd(Path.DirectorySeparatorChar));
            return true;
        }

        private readonly Launcher _launcher;
    }
}
