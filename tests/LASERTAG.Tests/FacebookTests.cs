/*
 * Checks the Facebook sign-in flow of the Social app. FB.Auth may accept a browser redirect only
 * when it points at FB.RedirectUrl and carries an access_token in its fragment. The login URLs
 * must ask the OAuth dialog for a token. FB.Client.AccessToken is static state, so the first test
 * clears it before and after it runs.
 */
using System;
using LASERTAG.Social;
using Xunit;

namespace LASERTAG.Tests
{
    public class FacebookTests
    {
        [Fact]
        public void AuthTakesTheTokenFromTheSignInRedirect()
        {
            FB.Client.AccessToken = null;
            Assert.False(FB.IsLoggedIn);

            // A denied sign-in must be refused, and so must a fragment without access_token or a
            // token on another page, leaving the login state unset.
            Assert.False(FB.Auth(new Uri(FB.RedirectUrl + "?error=access_denied&error_reason=user_denied#_=_")));
            Assert.False(FB.Auth(new Uri(FB.RedirectUrl + "#expires_in=5183")));
            Assert.False(FB.Auth(new Uri("https://www.facebook.com/login.php#access_token=elsewhere")));
            Assert.False(FB.IsLoggedIn);

            // The token is percent-decoded, so %2B in the fragment is stored as +.
            Assert.True(FB.Auth(new Uri(FB.RedirectUrl + "#access_token=EAAB%2Bx&expires_in=5183")));
            Assert.True(FB.IsLoggedIn);
            Assert.Equal("EAAB+x", FB.Client.AccessToken);
            FB.Client.AccessToken = null;
        }

        [Fact]
        public void LoginUrlAsksForATokenForTheAppAndReauthAsksToSignInAgain()
        {
            var url = FB.LoginUrl.ToString();

            Assert.StartsWith("https://www.facebook.com/dialog/oauth?", url);
            Assert.Contains("client_id=" + FB.AppId + "&", url);
            // This is checked against AbsoluteUri rather than ToString(), because ToString() gives
            // the unescaped form of the address.
            Assert.Contains("redirect_uri=" + Uri.EscapeDataString(FB.RedirectUrl), FB.LoginUrl.AbsoluteUri);
            Assert.Contains("response_type=token", url);
            Assert.Contains("pages_read_engagement,pages_manage_posts", url);
            // The reauth URL is the plain login URL with extra query text appended to it.
            Assert.StartsWith(url, FB.LoginUrlWithReauth.ToString());
            Assert.Contains("auth_type=reauthenticate", FB.LoginUrlWithReauth.ToString());
        }
    }
}
