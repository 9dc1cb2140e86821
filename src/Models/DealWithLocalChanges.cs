/*
 * The choices for uncommitted changes when a checkout runs.
 */
namespace TalvaLio.Models
{
    public enum DealWithLocalChanges
    {
        DoNothing,
        StashAndReapply,
        Discard,
    }
}
