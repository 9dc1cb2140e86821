/*
 * Observable settings of one workspace, each raising change notifications for bound views: its
 * name, colour, active flag, default clone folder, restore-on-startup choice and open repository
 * paths.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Avalonia.Media;

using CommunityToolkit.Mvvm.ComponentModel;

namespace TalvaLio.ViewModels
{
    public class Workspace : ObservableObject
    {
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public uint Color
        {
            get => _color;
            set
            {
                // Brush is derived from Color, so Brush is announced again only when the colour
                // actually changed.
                if (SetProperty(ref _color, value))
                    OnPropertyChanged(nameof(Brush));
            }
        }

        /// <summary>
        /// Built fresh on every read and left out of JSON, so only the numeric Color is stored.
        /// </summary>
        [JsonIgnore]
        public IBrush Brush => new SolidColorBrush(_color);

        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }

        public string DefaultCloneDir
        {
            get => _defaultCloneDir;
            set => SetProperty(ref _defaultCloneDir, value);
        }

        public bool RestoreOnStartup
        {
            get => _restoreOnStartup;
            set => SetProperty(ref _restoreOnStartup, value);
        }

        /// <summary>
        /// The paths of the repository pages that were open in this workspace.
        /// </summary>
        public List<string> Repositories { get; set; } = new();

        private string _name = string.Empty;
        private uint _color = 0xFF4295FF;
        private bool _isActive;
        private string _defaultCloneDir = string.Empty;
        private bool _restoreOnStartup = true;
    }
}
