namespace TalvaLio.Commands
{
    /// <summary>
    /// Merges two revisions without touching the work tree: exit 0 is clean, 1 has conflicts.
    /// </summary>
    public class MergeTree : Command
    {
        public MergeTree(string repo, string ours, string theirs)
        {
            WorkingDirectory = repo;
            Args = ["merge-tree", "--write-tree", ours, theirs];
        }
    }
}
