/*
 * Finishes a git-flow branch. The constructor matches the branch name against the repository's
 * git-flow prefixes to find its type and the name after the prefix. Sure hands both, with the
 * rebase, squash and keep options, to the GitFlow command.
 */
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class GitFlowFinish : Popup
    {
        public Models.Branch Branch { get; }

        /// <summary>
        /// None when the branch's name has no git-flow prefix.
        /// </summary>
        public Models.GitFlowBranchType Type { get; }

        public bool Rebase { get; set; }

        public bool Squash { get; set; }

        public bool KeepBranch { get; set; }

        public GitFlowFinish(Repository repo, Models.Branch branch)
        {
            _repo = repo;
            Branch = branch;
            foreach (var (type, prefix) in repo.GitFlowPrefixes)
            {
                if (branch.Name.StartsWith(prefix))
                {
                    Type = type;
                    // With prefix "feature/", "feature/login" yields "login". When no prefix
                    // matches, _name stays null.
                    _name = branch.Name.Substring(prefix.Length);
                }
            }
        }

        public override async Task<bool> Sure()
        {
            await new Commands.GitFlow(_repo.FullPath, Type, _name, Rebase, Squash, KeepBranch).ExecAsync();
            return true;
        }

        private readonly Repository _repo;
        private readonly string _name;
    }
}
