/*
 * Confirmation dialog whose Restart handler starts a new copy of the running executable, then
 * calls App.Quit with -1.
 */
using System;
using System.Diagnostics;

using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace TalvaLio.Views
{
    public partial class ConfirmRestart : ChromelessWindow
    {
        public ConfirmRestart()
        {
            InitializeComponent();
        }

        private void Restart(object _, Avalonia.Interactivity.RoutedEventArgs _2)
        {
            // The new process is launched before quitting is requested.
            Process.Start(Environment.ProcessPath!);
            App.Quit(-1);
        }
    }
}
