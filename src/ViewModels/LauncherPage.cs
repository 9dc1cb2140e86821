using System;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    /// <summary>
    /// One tab of the Launcher: the Welcome page or an open repository.
    /// </summary>
    public class LauncherPage : ObservableObject
    {
        public RepositoryNode Node { get; }

        public object Data { get; set; }

        public Popup Popup
        {
            get => _popup;
            set
            {
                if (SetProperty(ref _popup, value))
                    PopupError = null;
            }
        }

        /// <summary>
        /// What git said when the popup's Sure failed.
        /// </summary>
        public string PopupError
        {
            get => _popupError;
            private set => SetProperty(ref _popupError, value);
        }

        public LauncherPage(RepositoryNode node)
        {
            Node = node;
        }

        /// <summary>
        /// Validates and runs the popup; it closes on success and stays with the error otherwise.
        /// </summary>
        public async Task ProcessPopup()
        {
            if (_popup is not { InProgress: false } popup || !popup.Check())
                return;

            popup.InProgress = true;
            PopupError = null;
            try
            {
                if (await popup.Sure())
                {
                    Popup = null;
                    if (Data is Repository repo)
                        await repo.RefreshAsync();
                }
            }
            catch (Exception e)
            {
                PopupError = e.Message;
            }
            finally
            {
                popup.InProgress = false;
            }
        }

        public void CancelPopup()
        {
            if (_popup is { InProgress: false })
                Popup = null;
        }

        private Popup _popup;
        private string _popupError;
    }
}
