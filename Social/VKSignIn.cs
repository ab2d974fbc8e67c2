/*
 * Drives the VK login page in a WPF WebBrowser and turns the redirect to the blank page into a
 * VKSignInModel. NavigateLogin hides the browser and loads the login URL. Each LoadCompleted edits
 * the page markup, and once the browser reaches the blank page it parses either the error query or
 * the token fragment and passes the model to the constructor's callback. Static helpers parse
 * token strings and expire a site's cookies.
 */
using mshtml;
using System;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Social
{
	public class VKSignInHelper : IDisposable
	{
		private WebBrowser _webBrowser;
		private Uri _url;
		private Action<VKSignInModel> _loginCompletedCallback;

		public VKSignInHelper(WebBrowser webBrowser, Uri url, Action<VKSignInModel> loginCompletedCallback)
		{
			_webBrowser = webBrowser;
			_url = url;
			_loginCompletedCallback = loginCompletedCallback;
			// Until Dispose removes this handler, every page load in this browser runs
			// LoadCompleted.
			_webBrowser.LoadCompleted += LoadCompleted;
		}

		public void NavigateLogin()
		{
			// The browser stays hidden while the page loads, and LoadCompleted shows it again
			// after editing the markup.
			_webBrowser.Visibility = Visibility.Hidden;
			_webBrowser.Navigate(_url);
		}

		private void LoadCompleted(object sender, NavigationEventArgs e)
		{
			var doc = _webBrowser?.Document as HTMLDocument;
			if (doc == null)
				return;

			var result = new VKSignInModel();
			result.Result = Result.GenerateFail("Error occured");

			try
			{
				/*
                 * NOTE: Вставляем парамет "hidden" в первый попавшийся класс "i j k".
                 */
				var innerHtml = doc.documentElement.innerHTML;
				var hidingBoxClassIndex = innerHtml.IndexOf("class=\"i j k\"");
				if (hidingBoxClassIndex > -1)
				{
					// The attribute goes right before the first matching class attribute, giving
					// hidden="true" class="i j k", and then the whole document markup is replaced.
					innerHtml = innerHtml.Insert(hidingBoxClassIndex, "hidden=\"true\" ");
					doc.documentElement.innerHTML = innerHtml;
				}

				// The redirect page marks the end of the login: errors arrive in the query and a
				// token arrives in the fragment.
				if (_webBrowser.Source.AbsolutePath == "/blank.html")
				{
					if (_webBrowser.Source.Query.Contains("error"))
					{
						result.Result = Result.GenerateFail("Error occured");
						ExtractURLInfo("?", _webBrowser.Source.Query, result);
					}
					else
					{
						result.Result = Result.GenerateSuccess();
						ExtractURLInfo("#", _webBrowser.Source.Fragment, result);
					}
				}
			}
			catch (Exception ex)
			{
				result.Result = Result.GenerateFail(ex.Message);
			}
			finally
			{
				// Only the redirect page triggers the callback, even when parsing threw.
				if (_webBrowser.Source.AbsolutePath == "/blank.html")
					_loginCompletedCallback?.Invoke(result);

				_webBrowser.Visibility = Visibility.Visible;
			}
		}

		public static string ExtractAccessToken(string urlInfo)
		{
			VKSignInModel responseData = new VKSignInModel();

			ExtractURLInfo("#", urlInfo, responseData);

			return responseData.Access_token;
		}

		private static void ExtractURLInfo(string inpTrimChar, string urlInfo, VKSignInModel resultModel)
		{
			// Trim strips the leading '?' or '#'. For example,
			// "#access_token=abc&expires_in=86400&user_id=1" gives token abc and an expiry 86400
			// seconds from now, and user_id matches no case and is skipped.
			string[] urlResponses = urlInfo.Trim(char.Parse(inpTrimChar)).Split(char.Parse("&"));

			foreach (string response in urlResponses)
			{
				string[] keyVal = response.Split(char.Parse("="));

				switch (keyVal[0])
				{
					case "access_token": //required
						resultModel.Access_token = keyVal[1];
						break;
					case "expires_in": //required
						// A lifetime that can't be parsed sets the expiry to now, and only
						// access_token is stored without URL decoding.
						if (double.TryParse(keyVal[1], out var expIn))
							resultModel.Token_expires = DateTime.Now.AddSeconds(expIn);
						else resultModel.Token_expires = DateTime.Now;
						break;
					case "granted_scopes": //optional
						resultModel.Granted_scopes = WebUtility.UrlDecode(keyVal[1]);
						break;
					case "denied_scopes": //optional
						resultModel.Denied_scopes = WebUtility.UrlDecode(keyVal[1]);
						break;
					case "error": //optional
						resultModel.Error = WebUtility.UrlDecode(keyVal[1]);
						break;
					case "error_reason": //optional
						resultModel.Error_reason = WebUtility.UrlDecode(keyVal[1]);
						break;
					case "error_description": //optional
						resultModel.Error_description = WebUtility.UrlDecode(keyVal[1]);
						break;
				}
			}
		}

		/// <summary>
		/// Clears all the cookies of the given url from the embedded browser control.
		/// </summary>
		public static void DeleteEveryCookie(Uri url)
		{
			var cookies = string.Empty;

			try
			{
				// A Win32Exception here is swallowed and leaves the string empty, so nothing is
				// deleted.
				cookies = Application.GetCookie(url);
			}
			catch (Win32Exception)
			{ }

			if (!string.IsNullOrEmpty(cookies))
			{
				var cookieString = cookies.Split(';');
				foreach (var cookie in cookieString)
				{
					// Entries without a name before '=' are skipped.
					if (cookie.IndexOf('=') > 0)
					{
						DeleteSingleCookie(cookie.Substring(0, cookie.IndexOf('=')).Trim(), url);
					}
				}
			}
		}

		public static void DeleteSingleCookie(string name, Uri url)
		{
			try
			{
				// Rewriting the cookie with an empty value and an expiry one day in the past makes
				// the browser drop it, and any failure is swallowed.
				var dt = (DateTime.UtcNow - TimeSpan.FromDays(1));
				var cookieString = string.Format("{0}=; expires={1}; path=/; domain={2}",
					name, dt.ToString("R"), url.Host); // RFC1123
				Application.SetCookie(url, cookieString);
			}
			catch (Exception)
			{ }
		}

		#region IDisposable method

		public void Dispose()
		{
			_webBrowser.LoadCompleted -= LoadCompleted;
		}

		#endregion
	}

	public class VKSignInModel
	{
		public IResult Result { get; set; }

		// Required
		public string Access_token { get; set; }

		public DateTime Token_expires { get; set; }

		// Optional
		public string Granted_scopes { get; set; }

		public string Denied_scopes { get; set; }
		public string Error { get; set; }
		public string Error_reason { get; set; }
		public string Error_description { get; set; }
	}
}
