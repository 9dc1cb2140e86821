/*
 * Loads one commit and its changed files in the background. When a changed image is selected, it
 * decodes the old and new contents into bitmaps for a before-and-after view. The constructor does
 * not wait for LoadAsync, so Commit and Changes arrive later through change notifications.
 * Selecting a change starts LoadImageDiffAsync, which reads the file at the first parent and at
 * the commit and drops its result if the selection has moved on. GetRefsContainsThisCommitAsync
 * reads Commit's SHA, so it needs the load to have finished first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

using CommunityToolkit.Mvvm.ComponentModel;

using StbImageSharp;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// One commit's information and changed files; an image file shows before and after.
    /// </summary>
    public class CommitDetail : ObservableObject
    {
        public string Repo { get; }

        public Models.Commit Commit
        {
            get => _commit;
            private set => SetProperty(ref _commit, value);
        }

        public List<Models.Change> Changes
        {
            get => _changes;
            private set => SetProperty(ref _changes, value);
        }

        public Models.Change SelectedChange
        {
            get => _selectedChange;
            set
            {
                if (SetProperty(ref _selectedChange, value))
                    _ = LoadImageDiffAsync(value);
            }
        }

        public Models.ImageDiff ImageDiff
        {
            get => _imageDiff;
            private set => SetProperty(ref _imageDiff, value);
        }

        public CommitDetail(string repo, string sha)
        {
            Repo = repo;
            _ = LoadAsync(sha);
        }

        public async Task<List<Models.Decorator>> GetRefsContainsThisCommitAsync()
        {
            var branches = await new Commands.Branch(Repo, "-a", "--contains", _commit.SHA, "--format=%(refname)").ReadToEndAsync();
            var tags = await new Commands.Tag(Repo, "--contains", [_commit.SHA]).ReadToEndAsync();

            var refs = new List<Models.Decorator>();
            foreach (var name in branches.StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                if (name.StartsWith("refs/heads/"))
                    refs.Add(new() { Type = Models.DecoratorType.LocalBranchHead, Name = name.Substring(11) });
                else if (name.StartsWith("refs/remotes/") && !name.EndsWith("/HEAD"))
                    refs.Add(new() { Type = Models.DecoratorType.RemoteBranchHead, Name = name.Substring(13) });
            }
            foreach (var name in tags.StdOut.Split('\n', StringSplitOptions.RemoveEmptyEntries))
                refs.Add(new() { Type = Models.DecoratorType.Tag, Name = name });
            return refs;
        }

        private async Task LoadAsync(string sha)
        {
            // The files come last: selecting one reads the commit.
            Commit = await Task.Run(() => new Commands.QuerySingleCommit(Repo, sha).Result());
            Changes = await Task.Run(() => new Commands.QueryCommitChanges(Repo, sha).Result());
        }

        private async Task LoadImageDiffAsync(Models.Change change)
        {
            // A cleared selection (null) and a non-image change both clear the diff.
            if (change is not { IsImage: true })
            {
                ImageDiff = null;
                return;
            }

            // A root commit has no old image.
            var sha = _commit.SHA;
            var parent = _commit.Parents.Count > 0 ? _commit.Parents[0] : null;
            // Both reads and both decodes run on a worker thread, which keeps large images off the
            // UI thread.
            var diff = await Task.Run(() => new Models.ImageDiff()
            {
                Old = parent == null ? null : Decode(new Commands.QueryFileContent(Repo, parent, change.Path).Result()),
                New = Decode(new Commands.QueryFileContent(Repo, sha, change.Path).Result()),
            });

            // A later selection may have finished first.
            if (_selectedChange == change)
                ImageDiff = diff;
        }

        private static Bitmap Decode(byte[] data)
        {
            // No bytes means nothing to show on that side, so that side's bitmap is null.
            if (data.Length == 0)
                return null;

            ImageResult image;
            try
            {
                image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            }
            catch
            {
                // Not an image, e.g. the pointer of a file kept in LFS.
                return null;
            }

            // The pixel array is pinned so its address stays fixed while the Bitmap is built from
            // it, and it is freed in every case, including when the constructor throws.
            var pinned = GCHandle.Alloc(image.Data, GCHandleType.Pinned);
            try
            {
                // The stride is Width * 4 because decoding asked for four 8-bit RGBA components,
                // so a 100-pixel-wide image has 400-byte rows. Alpha stays unpremultiplied, as the
                // decoder returns it.
                return new Bitmap(PixelFormats.Rgba8888, AlphaFormat.Unpremul, pinned.AddrOfPinnedObject(), new PixelSize(image.Width, image.Height), new Vector(96, 96), image.Width * 4);
            }
            finally
            {
                pinned.Free();
            }
        }

        private Models.Commit _commit;
        private List<Models.Change> _changes = new();
        private Models.Change _selectedChange;
        private Models.ImageDiff _imageDiff;
    }
}
