/*
 * A git worktree's full path and the branch checked out there.
 */
namespace TalvaLio.Models
{
    public class Worktree
    {
        public string FullPath { get; set; }
        public string Branch { get; set; }
    }
}
