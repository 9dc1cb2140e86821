/*
 * A window deriving from ChromelessWindow whose constructor only loads its Avalonia markup layout.
 */
using System.Diagnostics.CodeAnalysis;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace TalvaLio.Views
{
    public partial class CommitDetailStandalone : ChromelessWindow
    {
        public CommitDetailStandalone()
        {
            // Loads the controls declared in the paired axaml file.
            InitializeComponent();
        }
    }
}
