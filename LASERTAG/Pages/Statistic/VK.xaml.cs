/*
 * Shares a game's statistics on VK. The page shows the game's sharing picture. On Share it writes
 * the game to a temporary XML file and renders the picture to a JPEG. It then authorizes and posts
 * both files with the chosen group and message. The token is static, so it survives across page
 * instances for the program's run; ChangeUser clears it together with VK's OAuth cookies.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using MahApps.Metro.Controls.Dialogs;

namespace LASERTAG.Pages.Statistic
{
    using Devices = LASERTAG.Devices;

    /// <summary>
    /// Логика взаимодействия для VK.xaml
    /// </summary>
    public partial class VK : CustomPage
    {
        /// <summary>
        /// Токен VK, пока программа работает
        /// </summary>
        private static string token;

        /// <summary>
        /// Kept after construction so the JPEG captures the same page shown in shareContent.
        /// </summary>
        private FacebookSharingContent sharingContentPage;

        public string Group { get; set; }
        public string Message { get; set; }
        public Devices.Statistic.Game game { get; protected set; }

        public VK(Devices.Statistic.Game game)
        {
            InitializeComponent();
            this.game = game;
            sharingContentPage = new FacebookSharingContent(game);
            shareContent.Content = sharingContentPage;
            DataContext = this;
        }

        private async void Share_Click(object sender, RoutedEventArgs e)
        {
            ProgressDialogController controller = null;
            try
            {
                // Fixed names in the temp folder; each share overwrites the previous files.
                var xmlFile = Path.Combine(Path.GetTempPath(), "LASERTAG_statistic.xml");
                var jpegFile = Path.ChangeExtension(xmlFile, ".jpg");
                // FileName is saved and restored around WriteToFile so the temporary path is not
                // left as the game's file name if the write sets it.
                var fileName = game.FileName;
                game.WriteToFile(xmlFile);
                game.FileName = fileName;
                using (var file = File.Create(jpegFile))
                {
                    var encoder = new JpegBitmapEncoder();
                    // Renders the shown sharing page into a single JPEG frame.
                    encoder.Frames.Add(BitmapFrame.Create(Facebook.CaptureScreen(sharingContentPage, 300, 300)));
                    encoder.Save(file);
                }

                // The stored token is passed in; it is null on the first share and after
                // ChangeUser.
                var auth = await global::Social.APIVK.Authorize(MainWindow._main.browser, MainWindow._main.browserContainer, token);
                if (auth.Result != global::Social.SocialPublishAuthorizeResultEnum.Success)
                {
                    await MainWindow.ShowMessage(Properties.Resources.ttProgressError, auth.Result.ToString(), true, false);
                    return;
                }
                // When authorization returns no token, the earlier one is kept.
                token = auth.Token ?? token;

                // The progress dialog opens only after authorization succeeds; until then
                // controller stays null.
                controller = await DialogManager.ShowProgressAsync(MainWindow._main, Properties.Resources.ttProgressVKShareTitle, Properties.Resources.ttProgressVKShareBody, false);
                var posted = await global::Social.APIVK.Post(Group, Message, Properties.Resources.ttStatistic, xmlFile, jpegFile);
                // Closed before the result message so the two dialogs don't overlap.
                await controller.CloseAsync();

                if (posted)
                    await MainWindow.ShowMessage(Properties.Resources.ttProgressVKShareSuccessfull, "", true, true);
                else
                    await MainWindow.ShowMessage(Properties.Resources.ttProgressError, "", true, false);
            }
            catch (Exception ee)
            {
                // Null when the failure came before the dialog opened, so there is nothing to
                // close.
                if (controller != null)
                    await controller.CloseAsync();
                await MainWindow.ShowMessage(Properties.Resources.ttProgressError, ee.Message, true, false);
            }
        }

        private void ChangeUser_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the cookies and the token makes the next Share ask for a VK login again.
            global::Social.VKSignInHelper.DeleteEveryCookie(new Uri("https://oauth.vk.com/"));
            token = null;
        }
    }
}
