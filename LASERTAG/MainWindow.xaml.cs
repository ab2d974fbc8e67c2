/*
 * Hosts the main window and the state other code reaches statically: the window itself in _main,
 * the single USBDevice whose search starts when the window is built, and the page shown in the
 * side flyout. ToggleFlyout shows and hides pages and awaits each page's OnHide before removing
 * it; closing the window does the same first. Statistics can be read from a tager through the
 * base's batch routine, or loaded from or saved to a file, and a shown Facebook or VK page is then
 * rebuilt on the current game. A browser panel runs social logins and completes a task when the
 * login finishes or the panel is closed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Navigation;
using LASERTAG.Devices;
using LASERTAG.Devices.Statistic;
using LASERTAG.Pages;
using LASERTAG.Properties;
using MahApps.Metro.Controls;
using Microsoft.Win32;

namespace LASERTAG
{
    /// <summary>
    /// Главное окно: меню устройств, страница устройства, статистика, вход в соцсети
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Set in the constructor. ShowMessage and the CustomConnection batches use it, so they
        /// work only after the window exists.
        /// </summary>
        public static MainWindow _main;

        /// <summary>
        /// Единственная USB база
        /// </summary>
        public static USBDevice usbDevice { get; } = new USBDevice(null);

        private static CustomPage shownPage;
        private static TaskCompletionSource<bool> socialLogin;
        private static Func<NavigationEventArgs, bool> socialLoginCompleted;

        /// <summary>
        /// Текущая игра
        /// </summary>
        public Game game { get; private set; } = new Game();

        public MainWindow()
        {
            _main = this;
            InitializeComponent();
            // The window's bindings resolve against the USB base, not against the window.
            DataContext = usbDevice;
            usbDevice.StartSearch();
        }

        /// <summary>
        /// Показывает страницу рядом с меню; та же страница ещё раз - скрывает её
        /// </summary>
        public static async void ToggleFlyout(CustomPage page)
        {
            // The current page is removed only after its OnHide completes. A page of the same type
            // as the shown one only hides it; any other page replaces it.
            var hidden = shownPage;
            if (hidden != null)
            {
                await hidden.OnHide();
                shownPage = null;
                _main.flyout.Content = null;
                if (hidden.GetType() == page.GetType())
                    return;
            }
            shownPage = page;
            _main.flyout.Content = page;
        }

        /// <summary>
        /// Перед закрытием скрывает показанную страницу (Pro сохраняет пресеты)
        /// </summary>
        private async void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var hidden = shownPage;
            if (hidden == null)
                return;
            // On the first close, the close is cancelled, the page is hidden asynchronously and
            // the window closes again; on that second call shownPage is null, so the window closes
            // normally.
            e.Cancel = true;
            shownPage = null;
            flyout.Content = null;
            await hidden.OnHide();
            Dispatcher.BeginInvoke(new Action(Close));
        }

        private void flyout_Navigated(object sender, NavigationEventArgs e)
        {
            // Clears the navigation journal so back entries do not keep earlier pages alive.
            while (flyout.CanGoBack)
                flyout.RemoveBackEntry();
        }

        public static Task ShowMessage(string title, string message, bool isModal, bool isSuccess)
        {
            var image = isSuccess ? MessageBoxImage.Information : MessageBoxImage.Error;
            // Can be called from any thread because it runs on the UI thread; the task completes
            // when the box is closed. Modal boxes are owned by the main window.
            return _main.Dispatcher.InvokeAsync(() => isModal
                ? MessageBox.Show(_main, message, title, MessageBoxButton.OK, image)
                : MessageBox.Show(message, title, MessageBoxButton.OK, image)).Task;
        }

        #region Вход в соцсети

        /// <summary>
        /// Показывает браузер со страницей входа, пока documentCompleted не скажет, что вход выполнен, или браузер не закроют
        /// </summary>
        public static Task ShowSocialLogin(Uri url, Func<NavigationEventArgs, bool> documentCompleted, Func<bool> isLoggedIn)
        {
            // A login that is still pending completes with false before a new one starts.
            socialLogin?.TrySetResult(false);
            socialLogin = new TaskCompletionSource<bool>();
            // A login counts as done when either check returns true after a page load.
            socialLoginCompleted = e => documentCompleted(e) || isLoggedIn();
            _main.browserContainer.Visibility = Visibility.Visible;
            _main.browser.Navigate(url);
            return socialLogin.Task;
        }

        private void browser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // Once hideSocialLogin clears the predicate, later page loads are ignored.
            if (socialLoginCompleted != null && socialLoginCompleted(e))
                hideSocialLogin();
        }

        private void hideSocialLogin()
        {
            socialLoginCompleted = null;
            browserContainer.Visibility = Visibility.Collapsed;
            // Completes with true both after a finished login and after the close button.
            socialLogin?.TrySetResult(true);
        }

        private void CloseBrowser_Click(object sender, RoutedEventArgs e)
        {
            hideSocialLogin();
            // Also invokes Social.APIVK.WebBrowserClosedDelegate if one is set.
            global::Social.APIVK.WebBrowserClosedDelegate?.Invoke();
        }

        #endregion

        #region Статистика

        private async void ReadStatistic_Click(object sender, RoutedEventArgs e)
        {
            // With no endpoint, the null-conditional gives null, which is not dtTager, so the
            // message is shown.
            if (usbDevice.connectedEndPoint?.DeviceType != DeviceType.dtTager)
            {
                await ShowMessage(Properties.Resources.ttProgressError, Properties.Resources.ttStatisticDeviceConnectedToRead, true, false);
                return;
            }
            // The empty parameter list makes the batch loop do nothing, so the action does the
            // work: game.ReadStat runs on the worker thread inside the progress dialog and reports
            // progress as i/c.
            await usbDevice.writeParamsToEndPointAsync(new List<DeviceParam>(), CustomConnection.ActionType.ReadSettings,
                (controller, idx, count) => game.ReadStat(usbDevice, (i, c) => controller.SetProgress((double)i / c)),
                Properties.Resources.ttProgressReadStatisticTitle,
                Properties.Resources.ttProgressReadStatisticBody,
                Properties.Resources.ttProgressStatisticReadSuccessfull);
            // Refreshes an open Facebook or VK page so it shows the newly read statistics.
            showSocialPageAgain();
        }

        private async void Open_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = Properties.Resources.ttStatisticFileFilter };
            if (dialog.ShowDialog(this) != true)
                return;
            try
            {
                // game is replaced only when reading succeeds; on an error the current game stays
                // and the error is shown as a message.
                game = Game.ReadFromFile(dialog.FileName);
                showSocialPageAgain();
            }
            catch (Exception ee)
            {
                await ShowMessage(Properties.Resources.ttProgressError, ee.Message, true, false);
            }
        }

        private async void Save_Click(object sender, RoutedEventArgs e)
        {
            // The dialog offers game.FileName as the default name.
            var dialog = new SaveFileDialog { Filter = Properties.Resources.ttStatisticFileFilter, FileName = game.FileName };
            if (dialog.ShowDialog(this) != true)
                return;
            try
            {
                game.WriteToFile(dialog.FileName);
            }
            catch (Exception ee)
            {
                await ShowMessage(Properties.Resources.ttProgressError, ee.Message, true, false);
            }
        }

        /// <summary>
        /// Показанную страницу Facebook или VK показывает заново на текущей игре
        /// </summary>
        private void showSocialPageAgain()
        {
            // Facebook and VK pages are built on a game, so a shown one is replaced by a new page
            // on the current game; any other page is left as it is.
            var page = shownPage is Pages.Statistic.Facebook ? new Pages.Statistic.Facebook(game)
                : shownPage is Pages.Statistic.VK ? (CustomPage)new Pages.Statistic.VK(game) : null;
            if (page == null)
                return;
            shownPage = page;
            flyout.Content = page;
        }

        private void Facebook_Click(object sender, RoutedEventArgs e)
        {
            ToggleFlyout(new Pages.Statistic.Facebook(game));
        }

        private void VK_Click(object sender, RoutedEventArgs e)
        {
            ToggleFlyout(new Pages.Statistic.VK(game));
        }

        #endregion
    }
}
