/*
 * Deletes a set of tags locally and, when asked, first pushes their removal to each of the
 * repository's remotes in turn.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    public class DeleteMultipleTags : Popup
    {
        public List<Models.Tag> Tags { get; }

        public bool DeleteFromRemote { get; set; }

        public DeleteMultipleTags(Repository repo, List<Models.Tag> tags)
        {
            _repo = repo;
            Tags = tags;
        }

        public override async Task<bool> Sure()
        {
            // The remotes go first: a failure there leaves the local tags for another try.
            if (DeleteFromRemote)
            {
                foreach (var remote in _repo.Remotes)
                    await new Commands.Push(_repo.FullPath, remote.Name, Tags.ConvertAll(RevisionOf), true).ExecAsync();
            }

            // All tag names go to a single git tag -d call.
            await new Commands.Tag(_repo.FullPath, "-d", Tags.ConvertAll(x => x.Name)).ExecAsync();
            return true;
        }

        private readonly Repository _repo;
    }
}
