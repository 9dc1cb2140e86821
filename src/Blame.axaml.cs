/*
 * Window whose mouse side buttons call Back or Forward on its bound ViewModels.Blame, and which
 * requests a garbage collection once it closes.
 */
using System;

using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

using TalvaLio.ViewModels;

namespace TalvaLio.Views
{
    public partial class Blame : ChromelessWindow
    {
        public Blame()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Asks for a collection right after closing instead of waiting for the runtime to
            // schedule one.
            GC.Collect();
        }

        protected override void OnPointerReleased(PointerReleasedEventArgs e)
        {
            base.OnPointerReleased(e);

            // Acts only if no child control has already handled the release and the DataContext is
            // a ViewModels.Blame.
            if (!e.Handled &&
                DataContext is ViewModels.Blame blame)
            {
                // XButton1 maps to Back and XButton2 to Forward; marking the event handled stops
                // it from being handled again further along.
                if (e.InitialPressMouseButton == MouseButton.XButton1)
                {
                    blame.Back();
                    e.Handled = true;
                }
                else if (e.InitialPressMouseButton == MouseButton.XButton2)
                {
                    blame.Forward();
                    e.Handled = true;
                }
            }
        }
    }
}
