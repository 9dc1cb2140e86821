/*
 * Headless UI tests for the commit detail, ref-containment, blame, hex viewer and image-diff
 * views, each run against a throwaway git repository built with TempRepo. Each test makes commits,
 * creates a view model from a repository path and revision, and shows it in its view so loading
 * starts. It then polls with TempRepo.Until until the asynchronous data arrives, and only then
 * asserts. OpenDetail is the shared entry point for tests that need the full repository loaded
 * first, because it takes the commit SHA from the opened repository's commit list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media.Imaging;
using Avalonia.VisualTree;

using Xunit;

namespace TalvaLio.Tests
{
    public class DetailTests
    {
        /// <summary>
        /// Opens the repository and picks a commit by its position in Commits, which lists the
        /// newest first, so index 1 of a two-commit repository is the root. It then shows the
        /// standalone window and waits until the changed-file list is filled; returning earlier
        /// would let assertions race the background load.
        /// </summary>
        private static async Task<(ViewModels.CommitDetail, Views.CommitDetailStandalone)> OpenDetail(TempRepo r, int index)
        {
            var repo = await r.OpenAsync();
            var detail = new ViewModels.CommitDetail(repo.FullPath, repo.Commits[index].SHA);
            var window = new Views.CommitDetailStandalone() { DataContext = detail };
            window.Show();
            await TempRepo.Until(() => detail.Changes.Count > 0);
            return (detail, window);
        }

        [AvaloniaFact]
        public async Task DetailShowsRootCommit()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "a", "first\n\nbody");
            r.Commit("b.txt", "b", "second");

            // Index 1 is the root commit here, so it has no parents and its only change is the
            // added a.txt.
            var (detail, _) = await OpenDetail(r, 1);
            Assert.Equal("first\n\nbody", detail.Commit.Message);
            Assert.Equal("Tester", detail.Commit.Committer);
            Assert.Empty(detail.Commit.Parents);
            Assert.Equal("A a.txt", string.Join(",", detail.Changes.Select(x => $"{x.Status} {x.Path}")));
        }

        [AvaloniaFact]
        public async Task ContainedInListsBranchesAndTags()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "a", "first");
            r.Git("tag v1");
            r.Commit("b.txt", "b", "second");
            r.Git("branch old HEAD~1");

            var (_, window) = await OpenDetail(r, 1);
            // The relation panel is fed the CommitDetail view embedded inside the standalone
            // window, not the view model.
            var view = window.GetVisualDescendants().OfType<Views.CommitDetail>().First();
            var tracking = new Views.CommitRelationTracking();
            TempRepo.Show(tracking, null);
            await tracking.SetDataAsync(view);
            var refs = (List<Models.Decorator>)tracking.FindControl<ItemsControl>("Container").ItemsSource;
            // Both branches contain the first commit and the tag points at it, so all three refs
            // appear; the tag comes last and carries IsTag.
            Assert.Equal("main,old,v1", string.Join(",", refs.Select(x => x.Name)));
            Assert.True(refs[2].IsTag);
        }

        [AvaloniaFact]
        public async Task BlameFollowsRevisionsAndRefusesBinary()
        {
            using var r = new TempRepo();
            r.Commit("a.txt", "one\n", "first");
            r.Commit("a.txt", "one\ntwo\n", "second");
            r.Commit("a.txt", " one\ntwo\n", "indent");
            var head = r.Git("rev-parse HEAD");

            // Blame starts loading when it is constructed, and BlameData stays null until the load
            // finishes; the waits poll for exactly that.
            var blame = new ViewModels.Blame(r.Path, "a.txt", head);
            var window = new Views.Blame() { DataContext = blame };
            window.Show();
            await TempRepo.Until(() => blame.BlameData != null);
            Assert.Equal(head, blame.BlameData[0].SHA);
            Assert.Equal("indent", blame.Commit.Subject);

            blame.IgnoreWhitespace = true;
            await TempRepo.Until(() => blame.BlameData != null);
            Assert.Equal(r.Git("rev-parse HEAD~2"), blame.BlameData[0].SHA);

            await blame.GotoPrevRevision();
            Assert.Equal("second", blame.Commit.Subject);
            await blame.NavigateToCommit(blame.BlameData[0].SHA);
            Assert.Equal("first", blame.Commit.Subject);
            Assert.Null(blame.PrevRevision);
            await blame.Back();
            await blame.Back();
            Assert.Equal(head, blame.Commit.SHA);
            Assert.False(blame.CanBack);
            await blame.Forward();
            Assert.Equal("second", blame.Commit.Subject);
            Assert.Equal(2, blame.BlameData.Count);
            window.Close();

            // A file written from raw bytes must be reported as binary instead of being blamed
            // line by line.
            File.WriteAllBytes(Path.Combine(r.Path, "b.bin"), [1, 0, 2, 10, 3]);
            r.Git("add b.bin");
            r.Git("commit -qm bin");
            blame = new ViewModels.Blame(r.Path, "b.bin", "HEAD");
            await TempRepo.Until(() => blame.BlameData != null);
            Assert.True(blame.IsBinary);
        }

        [AvaloniaFact]
        public async Task HexViewerReadsRawBytes()
        {
            using var r = new TempRepo();
            byte[] bytes = [0, 255, 13, 10, 65, 0xC3];
            File.WriteAllBytes(Path.Combine(r.Path, "b.bin"), bytes);
            r.Git("add b.bin");
            r.Git("commit -qm bin");

            var viewer = new ViewModels.BinaryFileViewer(r.Path, "b.bin", "HEAD");
            var window = new Views.BinaryFileViewer() { DataContext = viewer };
            window.Show();
            // LoadAsync is awaited directly here, so no polling is needed.
            await viewer.LoadAsync();
            Assert.Equal(bytes, viewer.Content.Data);
            Assert.Equal(6, viewer.Content.Size);
            // Closing the window releases the loaded content, which is why Content is null
            // afterwards.
            window.Close();
            Assert.Null(viewer.Content);
        }

        [AvaloniaFact]
        public async Task SelectingImageShowsBeforeAndAfter()
        {
            using var r = new TempRepo();
            var png = Path.Combine(r.Path, "p.png");
            // RenderTargetBitmap saves a real PNG of a known pixel size. The second commit
            // replaces it with a larger image, so the diff has an old side and a new side.
            new RenderTargetBitmap(new PixelSize(3, 2)).Save(png);
            r.Git("add p.png");
            r.Git("commit -qm one");
            new RenderTargetBitmap(new PixelSize(5, 4)).Save(png);
            r.Git("commit -qam two");

            var detail = new ViewModels.CommitDetail(r.Path, "HEAD");
            TempRepo.Show(new Views.CommitDetail(), detail);
            await TempRepo.Until(() => detail.Changes.Count > 0);
            // Selecting the only change triggers the image diff. The old size comes back as
            // formatted text and the new side as a bitmap.
            detail.SelectedChange = detail.Changes[0];
            await TempRepo.Until(() => detail.ImageDiff != null);
            Assert.Equal("3 × 2", detail.ImageDiff.OldSize);
            Assert.Equal(new PixelSize(5, 4), detail.ImageDiff.New.PixelSize);
        }
    }
}
