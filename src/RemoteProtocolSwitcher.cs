/*
 * A button, bound two-way to a remote URL, that swaps the URL between its HTTPS and SSH forms.
 * Each change of Url shows the button only when Switch can rewrite the value, and labels the
 * button with the protocol in use. A click writes the rewritten URL back through the binding.
 */
using System;
using System.Text.RegularExpressions;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;

namespace TalvaLio.Views
{
    /// <summary>
    /// A button that turns https://host/path into git@host:path and back; hidden for other URLs.
    /// </summary>
    public class RemoteProtocolSwitcher : Button
    {
        /// <summary>
        /// Two-way by default, so the URL a click produces reaches the bound source without a Mode
        /// in the binding.
        /// </summary>
        public static readonly StyledProperty<string> UrlProperty =
            AvaloniaProperty.Register<RemoteProtocolSwitcher, string>(nameof(Url), defaultBindingMode: BindingMode.TwoWay);

        public string Url
        {
            get => GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        protected override Type StyleKeyOverride => typeof(Button);

        public RemoteProtocolSwitcher()
        {
            IsVisible = false;
            Click += (_, e) =>
            {
                Url = Switch(Url) ?? Url;
                e.Handled = true;
            };
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == UrlProperty)
            {
                IsVisible = Switch(Url) != null;
                Content = Url?.StartsWith("https://") == true ? "HTTPS" : "SSH";
            }
        }

        private static string Switch(string url)
        {
            var https = Regex.Match(url ?? "", @"^https://([^/:@]+)/(.+)$");
            if (https.Success)
                return $"git@{https.Groups[1].Value}:{https.Groups[2].Value}";

            var ssh = Regex.Match(url ?? "", @"^git@([^/:]+):(.+)$");
            return ssh.Success ? $"https://{ssh.Groups[1].Value}/{ssh.Groups[2].Value}" : null;
        }
    }
}
