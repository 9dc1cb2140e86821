/*
 * Runs git archive to write the given revision of the repository as a zip file at the given path.
 */
namespace TalvaLio.Commands
{
    public class Archive : Command
    {
        public Archive(string repo, string revision, string file)
        {
            WorkingDirectory = repo;
            Args = ["archive", "--format=zip", $"--output={file}", revision];
        }
    }
}
