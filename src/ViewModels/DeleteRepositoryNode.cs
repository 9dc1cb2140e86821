using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// Removes a node (a folder with its children) from the tree; nothing on disk changes.
    /// </summary>
    public class DeleteRepositoryNode : Popup
    {
        public RepositoryNode Node { get; }

        public DeleteRepositoryNode(RepositoryNode node)
        {
            Node = node;
        }

        public override Task<bool> Sure()
        {
            Preferences.Instance.RemoveNode(Node);
            Preferences.Instance.Save();
            return Task.FromResult(true);
        }
    }
}
