/*
 * Backs the window that lists the files git assumes unchanged. LoadAsync fills the list, and
 * RemoveAsync clears the flag on one file and drops it from the list.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// The files git is told to assume unchanged; removing one makes git look at it again.
    /// </summary>
    public class AssumeUnchangedManager
    {
        public ObservableCollection<string> Files { get; } = new();

        public AssumeUnchangedManager(Repository repo)
        {
            _repo = repo;
        }

        public async Task LoadAsync()
        {
            // Adds without clearing first, so a second call lists each file twice.
            foreach (var file in await new Commands.AssumeUnchanged(_repo.FullPath).ListAsync())
                Files.Add(file);
        }

        public async Task RemoveAsync(string file)
        {
            try
            {
                await new Commands.AssumeUnchanged(_repo.FullPath).RemoveAsync(file);
                // Runs only after git has succeeded; on failure the file stays listed and the
                // error shows in an alert.
                Files.Remove(file);
            }
            catch (Exception e)
            {
                await new Views.Alert().ShowAsync(App.MainWindow, e.Message, true);
            }
        }

        private readonly Repository _repo;
    }
}
