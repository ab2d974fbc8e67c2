/*
 * Static Facebook helper. It builds the OAuth login address, which returns the token in the
 * address. It takes the access token from the redirect address into one shared FacebookClient, and
 * sends Graph API GET and photo POST requests through it. Because Client is shared, a token set by
 * Auth applies to every later request.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using BaseExtentionLibrary.Extentions;
using Facebook;

namespace LASERTAG.Social
{
    /// <summary>
    /// Вход в Facebook и запросы Graph API
    /// </summary>
    public static class FB
    {
        /// <summary>
        /// ID приложения Facebook: настройка FacebookAppId в App.config
        /// </summary>
        public static string AppId
        {
            // A missing setting gives an empty string, so the login address then carries an empty
            // client_id.
            get { return ConfigurationManager.AppSettings["FacebookAppId"] ?? ""; }
        }

        public const string RedirectUrl = "https://www.facebook.com/connect/login_success.html";

        public static FacebookClient Client { get; } = new FacebookClient();

        public static Uri LoginUrl
        {
            get
            {
                // response_type=token makes Facebook return the token in the redirect address,
                // which Auth parses; scope lists the permissions requested.
                return new Uri("https://www.facebook.com/dialog/oauth?client_id=" + Uri.EscapeDataString(AppId) +
                               "&redirect_uri=" + Uri.EscapeDataString(RedirectUrl) +
                               "&response_type=token&scope=pages_show_list,pages_read_engagement,pages_manage_posts,publish_to_groups");
            }
        }

        public static Uri LoginUrlWithReauth
        {
            // auth_type=reauthenticate asks Facebook to prompt for credentials again even if a
            // session exists.
            get { return new Uri(LoginUrl.AbsoluteUri + "&auth_type=reauthenticate"); }
        }

        public static bool IsLoggedIn
        {
            // Becomes true once Auth stores a non-empty token; nothing here clears it.
            get { return !string.IsNullOrEmpty(Client.AccessToken); }
        }

        /// <summary>
        /// Берёт access_token из адреса перехода после входа; true - токен получен
        /// </summary>
        public static bool Auth(Uri uri)
        {
            // Only navigations to the redirect page count; every other page of the login flow
            // gives false.
            if (uri == null || !uri.AbsoluteUri.StartsWith(RedirectUrl))
                return false;
            // For fragment "#access_token=abc&expires_in=60" and an empty query, the parts are "",
            // "access_token=abc", "expires_in=60" and "". Parts without '=' are dropped, giving
            // access_token=abc and expires_in=60. Splitting at the first '=' keeps values that
            // contain '='. A key appearing twice makes ToDictionary throw.
            var values = (uri.Fragment + "&" + uri.Query).Split('#', '?', '&')
                .Select(x => x.Split(new[] { '=' }, 2))
                .Where(x => x.Length == 2)
                .ToDictionary(x => x[0], x => Uri.UnescapeDataString(x[1]));
            string token;
            // An error key, or a missing or empty token, leaves the current Client.AccessToken
            // unchanged.
            if (values.ContainsKey("error") || !values.TryGetValue("access_token", out token) || string.IsNullOrEmpty(token))
                return false;
            Client.AccessToken = token;
            return true;
        }

        public static Task<object> Get(string path, i<string[]> fields = null)
        {
            // Fields are joined with commas: {"id","name"} sends fields=id,name; null sends no
            // parameters.
            return Client.GetTaskAsync(path, fields == null ? null : new { fields = string.Join(",", fields.Value) });
        }

        /// <summary>
        /// Публикует фото (parameters: message, file, access_token) на странице или в группе id
        /// </summary>
        public static Task<object> PostTaskAsync(string id, object parameters)
        {
            // Posts to the id's photos edge: id 123 gives "123/photos".
            return Client.PostTaskAsync(id + "/photos", parameters);
        }
    }
}
