/*
 * None marks a branch that isn't a git-flow kind, which hides Finish.
 */
namespace TalvaLio.Models
{
    public enum GitFlowBranchType
    {
        None,
        Feature,
        Release,
        Hotfix,
    }
}
