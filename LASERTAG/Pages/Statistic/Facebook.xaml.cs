/*
 * Lets a signed-in Facebook user post a picture of a game's statistics, with a message, to a page
 * or group they pick. On load the page starts the social login if needed. DocumentCompleted
 * finishes authentication from the navigated URI and then, in the background, refreshes the static
 * user name and the static group list that all instances share. Each instance listens to
 * UserInfoUpdated only while it is loaded, so its Info binding stays current. Sharing renders the
 * embedded FacebookSharingContent to an in-memory JPEG and posts it to the selected group's ID.
 */
using BaseExtentionLibrary;
using BaseExtentionLibrary.Extentions;
using Facebook;
using LASERTAG.Devices.Statistic;
using LASERTAG.Social;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;

namespace LASERTAG.Pages.Statistic
{
    using Devices = LASERTAG.Devices;

    /// <summary>
    /// Логика взаимодействия для Facebook.xaml
    /// </summary>
    public partial class Facebook : CustomPage
    {
        /// <summary>
        /// Raised by UpdateUserInfo after UserInfo is set. Instances attach on Loaded and detach on
        /// Unloaded, so the static event holds no handler for an unloaded page.
        /// </summary>
        public static event Action UserInfoUpdated;
        public static string UserInfo { get; protected set; }
        private FacebookSharingContent facebookSharingContentPage;

        public FacebookGroup _selectedGroup;

        public string Message { get; set; }
        public Devices.Statistic.Game game { get; protected set; }

        public string Info { get {
                return UserInfo;
            } }

        public Facebook(Devices.Statistic.Game game) : base()
        {
            InitializeComponent();
            this.game = game;
            facebookSharingContentPage = new FacebookSharingContent(game);
            shareContent.Content = facebookSharingContentPage;
            // The page is its own binding source, so XAML bindings resolve against its properties
            // such as Info, Groups, selectedGroup and isShareEnabled.
            this.DataContext = this;
            Loaded += Facebook_Loaded;

            Loaded += (s, e) => UserInfoUpdated += userInfoUpdated;
            Unloaded += (s, e) => UserInfoUpdated -= userInfoUpdated;
        }

        private void userInfoUpdated()
        {
            NotifyPropertyChanged("Info");
        }

        public static System.Windows.Media.Imaging.BitmapSource CaptureScreen(System.Windows.Media.Visual target,
                                                                              double dpiX, double dpiY)
        {
        
            if (target == null)
            {
                return null;
            }

            // The bounds are in device-independent units of 1/96 inch, so they are scaled by
            // dpi/96. For example, content 400 by 300 captured at 300 dpi gives a 1250 by 937
            // pixel bitmap, because 937.5 is truncated.
            Rect bounds = System.Windows.Media.VisualTreeHelper.GetDescendantBounds(target);


            RenderTargetBitmap rtb = new RenderTargetBitmap(
                (int)(bounds.Width * dpiX / 96.0),
                (int)(bounds.Height * dpiY / 96.0),
                dpiX,
                dpiY,
                System.Windows.Media.PixelFormats.Pbgra32);

            System.Windows.Media.DrawingVisual dv = new System.Windows.Media.DrawingVisual();

            // Painting the target through a VisualBrush at the origin puts the captured content at
            // the bitmap's top-left corner even when its bounds are offset.
            using (System.Windows.Media.DrawingContext ctx = dv.RenderOpen())
            {
                System.Windows.Media.VisualBrush vb = new System.Windows.Media.VisualBrush(target);
                ctx.DrawRectangle(vb, null, new Rect(new System.Windows.Point(), bounds.Size));
            }

            rtb.Render(dv);



            return rtb;
        }

        private async void Facebook_Loaded(object sender, RoutedEventArgs e)
        {
            // DocumentCompleted is passed as the navigation callback that completes the login.
            if (!IsLoggedIn)
                await MainWindow.ShowSocialLogin(LoginUrl, DocumentCompleted, () => IsLoggedIn);
        }

        public ObservableCollection<FacebookGroup> Groups { get {
                return UserGroups;
            } }

        /// <summary>
        /// One static collection shared by every page instance. It is filled by addGroups on the UI
        /// thread and bound through Groups.
        /// </summary>
        public static ObservableCollection<FacebookGroup> UserGroups { get; protected set; } = new ObservableCollection<FacebookGroup>();

        public FacebookGroup selectedGroup { get {
                return _selectedGroup;
            }
            set {
                _selectedGroup = value;
                NotifyPropertyChanged("selectedGroup");
                // isShareEnabled depends on the selection, so its change is raised as well.
                NotifyPropertyChanged("isShareEnabled");
            }
        }

        public bool isShareEnabled {
            get {
                return Groups != null && Groups.Count > 0 && selectedGroup != null;
            }
        }

        private async void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Drops the current token, then shows the re-authentication login so another account
            // can sign in.
            LASERTAG.Social.FB.Client.AccessToken = null;
            await MainWindow.ShowSocialLogin(LoginUrlWithReauth, DocumentCompleted, () => IsLoggedIn);
        }

        private async void Share_Click(object sender, RoutedEventArgs e)
        {
            // The exception is held so that the progress dialog closes before either the success
            // or the error message appears.
            Exception exc = null;

            var controller = await DialogManager.ShowProgressAsync(MainWindow._main, Properties.Resources.ttProgressVKShareTitle, Properties.Resources.ttProgressVKShareBody, false);

            try
            {
                await share();
            }
            catch (Exception ee)
            {
                exc = ee;
            }


            await controller.CloseAsync();

            if (exc == null)
                await MainWindow.ShowMessage(Properties.Resources.ttProgressVKShareSuccessfull, "", true, true);

            else
                await MainWindow.ShowMessage(Properties.Resources.ttProgressError, exc.Message, true, false);

        }

        protected async Task share()
        {
            using (var memoryStream = new MemoryStream())
            {
                var img = CaptureScreen(facebookSharingContentPage, 300, 300);

                BitmapEncoder encoder = new JpegBitmapEncoder();

                encoder.Frames.Add(BitmapFrame.Create(img));

                encoder.Save(memoryStream);

                // Save leaves the stream at its end, so it is rewound; otherwise the upload would
                // read no bytes.
                memoryStream.Position = 0;

                // Page entries from me/accounts can carry their own token. When one is present,
                // the post is made with it; when absent, no access_token field is sent.
                var hasAccess = !string.IsNullOrWhiteSpace(selectedGroup.AccessToken);

                // A new GUID name gives each uploaded JPEG a distinct file name.
                using (var stream = new FacebookMediaStream { ContentType = "image/jpeg", FileName = Guid.NewGuid().ToString() + ".jpg" }.SetValue(memoryStream))
                {
                    dynamic wall_post = new System.Dynamic.ExpandoObject();

                    // A null message is sent as an empty string.
                    wall_post.message = Message ?? "";
                    wall_post.file = stream;

                    if (hasAccess) wall_post.access_token = selectedGroup.AccessToken;

                    await Social.FB.PostTaskAsync(selectedGroup.ID, wall_post);
                }
            }
        }

        public static System.Uri LoginUrl  {  get {
                return  FB.LoginUrl;
            } }

        public static System.Uri LoginUrlWithReauth  {  get {
                return  FB.LoginUrlWithReauth;
            } }

        public static bool IsLoggedIn
        {
            get
            {
                return FB.IsLoggedIn;
            }
        }

        public static bool DocumentCompleted(NavigationEventArgs e)
        {
            // Returns whether this navigation completed authentication. On success, the user and
            // group refresh run on a thread-pool task that is not awaited, so this method returns
            // at once.
            bool auth = FB.Auth(e.Uri);

            if (auth)
                Task.Run(async () => {
                    try
                    {
                        await Task.WhenAll(UpdateUserInfo(),
                               UpdateGroupsInfo());

                    }
                    catch (Exception ee)
                    {
                        xLog.LogException(ee);
                        // After a failed refresh the access token is cleared and the error is
                        // shown to the user.
                        FB.Client.AccessToken = null;
                        await MainWindow.ShowMessage(Properties.Resources.ttProgressError, ee.Message, true, false);
                    }
                });

            return auth;
        }

        public static async Task UpdateUserInfo()
        {
            dynamic res = await FB.Get("me");

            UserInfo = res.name;
    
            // When no name is returned, the name parts are joined with no separators.
            if (string.IsNullOrEmpty(UserInfo))
                UserInfo = res.first_name + res.middle_name + res.last_name;

            // Raised on the thread that ran this task, which is a thread-pool thread when it is
            // called from DocumentCompleted.
            if (UserInfoUpdated != null)
                UserInfoUpdated();

        }

        public static async Task UpdateGroupsInfo()
        {
            // The bound collection is only changed on the UI thread.
            ApplicationEx.InvokeOnUIThread(() => { UserGroups.Clear(); });

            // Both requests start before either is awaited, so they run concurrently; accounts are
            // still added before groups.
            var accountsTask = FB.Get("me/accounts", new i<string[]>(new[] { "name", "id", "picture", "access_token" }));
            var groupsTask = FB.Get("me/groups", new i<string[]>(new[] { "name", "id", "picture", "access_token" }));

            dynamic accounts = await accountsTask;
            addGroups(accounts.data);

            dynamic groups = await groupsTask;
            addGroups(groups.data);
        }

        public static void addGroups(dynamic groups)
        {
            // A response without a data array adds nothing.
            if (groups == null) return;

            foreach (var group in groups)
            {
                BitmapImage img = null;
                if (group.picture != null)
                    if (group.picture.data != null)
                    {
                        string url = group.picture.data.url;

                        // The avatar image is created on the UI thread, where bound controls use
                        // it.
                        ApplicationEx.InvokeOnUIThread(() => img = new BitmapImage(new Uri(url)));

                    }

                ApplicationEx.InvokeOnUIThread(() =>
                {
                    // Each entry keeps the raw id, name and access token from the response. The
                    // access token is null when the response has none.
                    UserGroups.Add(new FacebookGroup { ID = group.id, Name = group.name, AccessToken = group.access_token, avatar = img });
                });
            }
        }    

    }
}
