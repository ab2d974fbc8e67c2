// Stand-in for MahApps.Metro (not served): only the members LASERTAG calls.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public static class DialogManager
    {
        /// <summary>Shows a small progress window on the UI thread; the owner takes no input until it closes.</summary>
        public static Task<ProgressDialogController> ShowProgressAsync(MetroWindow window, string title, string message, bool isCancelable = false)
        {
            var dispatcher = window.Dispatcher;
            Func<ProgressDialogController> show = () => ProgressDialogController.Show(window, title, message, isCancelable);
            if (dispatcher.CheckAccess())
            {
                return Task.FromResult(show());
            }
            return dispatcher.InvokeAsync(show).Task;
        }
    }

    public class ProgressDialogController
    {
        private readonly Window _window;
        private readonly ProgressBar _bar;
        private bool _closing;
        private bool _closed;

        private ProgressDialogController(Window window, ProgressBar bar)
        {
            _window = window;
            _bar = bar;
        }

        internal static ProgressDialogController Show(Window owner, string title, string message, bool isCancelable)
        {
            var bar = new ProgressBar { Minimum = 0, Maximum = 1, Height = 18, Margin = new Thickness(0, 12, 0, 0) };
            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = message ?? string.Empty, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(bar);

            // The stub opens a separate top-level window and disables the owner, whereas MahApps
            // shows the progress dialog as an overlay inside the MetroWindow itself.
            var window = new Window
            {
                Title = title ?? string.Empty,
                Content = panel,
                Width = 380,
                SizeToContent = SizeToContent.Height,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
            };
            if (owner != null && owner.IsLoaded)
            {
                window.Owner = owner;
            }

            var controller = new ProgressDialogController(window, bar);
            window.Closing += (sender, e) => e.Cancel = !isCancelable && !controller._closing;
            window.Closed += (sender, e) => { controller._closed = true; owner.IsEnabled = true; };
            owner.IsEnabled = false;
            window.Show();
            return controller;
        }

        /// <summary>Sets the bar to a value between 0 and 1; safe from any thread.</summary>
        public void SetProgress(double value)
        {
            // Values outside 0..1 are clamped here, whereas MahApps' SetProgress throws
            // ArgumentOutOfRangeException for them.
            var clamped = Math.Max(0.0, Math.Min(1.0, value));
            _window.Dispatcher.BeginInvoke(new Action(() => _bar.Value = clamped));
        }

        /// <summary>Closes the window; safe from any thread.</summary>
        public Task CloseAsync()
        {
            return _window.Dispatcher.InvokeAsync(() =>
            {
                if (!_closed && !_closing)
                {
                    _closing = true;
                    _window.Close();
                }
            }).Task;
        }
    }
}
