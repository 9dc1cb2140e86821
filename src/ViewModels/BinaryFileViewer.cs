/*
 * Loads a file's raw bytes at one revision for a hex view, and exposes a loading flag and the
 * result as bindable properties. LoadAsync must be called after construction to fill Content, and
 * Cleanup releases it.
 */
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// A file's bytes at a revision, for the hex viewer.
    /// </summary>
    public class BinaryFileViewer : ObservableObject
    {
        public string File { get; }

        public bool IsLoading
        {
            get => _isLoading;
            private set => SetProperty(ref _isLoading, value);
        }

        public Models.BinaryFile Content
        {
            get => _content;
            private set => SetProperty(ref _content, value);
        }

        public BinaryFileViewer(string repo, string file, string revision)
        {
            _repo = repo;
            _revision = revision;
            File = file;
        }

        public async Task LoadAsync()
        {
            IsLoading = true;
            // The git query runs on the thread pool, so the UI stays responsive while the file is
            // read.
            var data = await Task.Run(() => new Commands.QueryFileContent(_repo, _revision, File).Result());
            // A new wrapper object is assigned, so the view receives a change notification.
            Content = new Models.BinaryFile() { Data = data };
            IsLoading = false;
        }

        /// <summary>
        /// Lets the bytes go with the closed window.
        /// </summary>
        public void Cleanup()
        {
            Content = null;
        }

        private readonly string _repo;
        private readonly string _revision;
        private bool _isLoading;
        private Models.BinaryFile _content;
    }
}
