/*
 * Signs in to VK through an embedded WPF browser and posts to a group wall. Authorize first checks
 * the supplied token. If that fails, a pool thread shows the browser container, starts the login
 * through VKSignInHelper and blocks on a shared ManualResetEvent until the helper's callback or
 * WebBrowserClosedDelegate stores a result. Post uses the static VkApi that Authorize sets up, so
 * it returns false until Authorize has run.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using VkNet;
using VkNet.Enums.Filters;
using VkNet.Model;
using VkNet.Model.Attachments;
using VkNet.Model.RequestParams;
using Application = System.Windows.Application;

namespace Social
{
	public delegate void WebBrowserClosedDelegate();

	public class APIVK
	{
		private const ulong ApplicationId = 6944187UL;

		/// <summary>
		/// Authorize sets this to a handler that records Cancelled, hides the container and
		/// releases the waiting login loop.
		/// </summary>
		public static WebBrowserClosedDelegate WebBrowserClosedDelegate;

		/// <summary>
		///     VkApi object.
		/// </summary>
		private static VkApi _api;

		/// <summary>
		///     Auth to VK account.
		/// </summary>
		/// <param name="authToken"></param>
		/// <returns>the result object</returns>
		public static async Task<SocialPublishAuthorizeResult> Authorize(WebBrowser browser,
			UIElement browserContainer, string authToken)
		{
			// Each call replaces the shared client, so a later Post uses the session set up by the
			// latest Authorize.
			_api = new VkApi();

			var isTokenValid = await ValidateToken(_api, authToken);
			// A stored token that still works succeeds without the browser, and the result then
			// carries no token.
			if (isTokenValid)
				return new SocialPublishAuthorizeResult(SocialPublishAuthorizeResultEnum.Success);

			return await Task.Run(async () =>
			{
				SocialPublishAuthorizeResult authorizeResult = null;

				VKSignInHelper signInHelper = null;

				WebBrowserClosedDelegate = () =>
				{
					authorizeResult =
						new SocialPublishAuthorizeResult(
							SocialPublishAuthorizeResultEnum.Cancelled);

					browserContainer.Visibility = Visibility.Collapsed;
					// Set followed by Reset pulses the event: the waiting thread is released, and
					// the next WaitOne blocks again.
					_webBrowserResetEvent.Set();
					_webBrowserResetEvent.Reset();
				};

				try
				{
					Action<VKSignInModel> webBrowserExtractCompletedCallback = r =>
					{
						// Only a page whose model reports Ok ends the wait, and a success with an
						// empty token is treated as Cancelled.
						if (r?.Result?.Ok == true)
						{
							authorizeResult = string.IsNullOrWhiteSpace(r.Access_token)
								? new SocialPublishAuthorizeResult(SocialPublishAuthorizeResultEnum.Cancelled)
								: new SocialPublishAuthorizeResult(SocialPublishAuthorizeResultEnum.Success,
									r.Access_token);

							_webBrowserResetEvent.Set();
							_webBrowserResetEvent.Reset();
						}
					};

					var scopes = Settings.Groups | Settings.Photos | Settings.Documents | Settings.Wall;
					var url = new Uri("https://oauth.vk.com/authorize" +
					                  $"?client_id={ApplicationId}" +
					                  "&display=page" +
					                  "&redirect_uri=https://oauth.vk.com/blank.html" +
					                  $"&scope={scopes.ToUInt64()}" +
					                  "&response_type=token" +
					                  "&v=5.131" +
					                  "&revoke=1"
					);

					signInHelper = new VKSignInHelper(browser, url, webBrowserExtractCompletedCallback);

					var isAuthorized = false;

					//в некоторых случаях авторизация через токен в vkapi падает, перерешиваем браузером, бычий способ
					while (!isAuthorized)
					{
						// Visibility and navigation touch WPF elements, so they run on the
						// dispatcher while this loop runs on a pool thread.
						Application.Current.Dispatcher.Invoke(() =>
						{
							browserContainer.Visibility = Visibility.Visible;

							signInHelper.NavigateLogin();
						});

						_webBrowserResetEvent.WaitOne();


						isAuthorized = authorizeResult.Result == SocialPublishAuthorizeResultEnum.Success;

						// Cancelled ends the login. Otherwise the new token is applied and
						// checked, and an invalid token sends the loop back to the login page.
						if (authorizeResult.Result == SocialPublishAuthorizeResultEnum.Cancelled)
						{
							return authorizeResult;
						}

						await _api.AuthorizeAsync(new ApiAuthParams {AccessToken = authorizeResult.Token});

						Application.Current.Dispatcher.Invoke(() => { browserContainer.Visibility = Visibility.Collapsed; });

						isAuthorized = isTokenValid = await ValidateToken(_api, authorizeResult.Token);
					}
				}
				catch (Exception)
				{
					authorizeResult = new SocialPublishAuthorizeResult(SocialPublishAuthorizeResultEnum.Fail);
				}
				finally
				{
					// Runs on every exit path, and Dispose detaches the helper from the browser's
					// load events.
					Application.Current.Dispatcher.Invoke(() => { browserContainer.Visibility = Visibility.Collapsed; });

					signInHelper?.Dispose();
				}

				return authorizeResult;
			});
		}

		/// <summary>
		///     Controls state of token after auth.
		/// </summary>
		/// <param name="api"></param>
		/// <param name="authToken"></param>
		/// <returns>the result of the task</returns>
		private static async Task<bool> ValidateToken(VkApi api, string authToken)
		{
			try
			{
				await api.AuthorizeAsync(new ApiAuthParams {AccessToken = authToken});

				// A token counts as valid only when a real request returns a profile, and any
				// exception means invalid.
				var result = await api.Account.GetProfileInfoAsync();
				return result != null;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static ManualResetEvent _webBrowserResetEvent = new ManualResetEvent(false);

		/// <summary>
		///     Post to VK wall.
		/// </summary>
		/// <param name="group"></param>
		/// <param name="comment"></param>
		/// <param name="attach"></param>
		/// <param name="fileDoc"></param>
		/// <param name="fileImage"></param>
		/// <returns>the result of the task</returns>
		public static async Task<bool> Post(string group, string comment, string attach, string fileDoc,
			string fileImage)
		{
			if (_api == null)
				return false;

			return await Task.Run(async () =>
			{
				comment = string.IsNullOrEmpty(comment) ? "comment" : comment;
				attach = string.IsNullOrEmpty(attach) ? "attach" : attach;

				try
				{
					//в пабликах id пабликов с -

					if (!long.TryParse(group.Trim(), out var groupId))
					{
						// Runs when the group isn't a number: it is resolved as a screen name, and
						// a name that can't be resolved gives id 0.
						groupId = _api.Utils.ResolveScreenName(group).Id.GetValueOrDefault();
					}

					var attachments = new List<MediaAttachment>();

					var wallUploadServer = _api.Photo.GetWallUploadServer();
					var documentUploadServer = _api.Docs.GetWallUploadServer();

					// Each upload response body is decoded as ASCII and passed to the matching
					// save call, and only the first saved photo and the first saved document are
					// attached.
					using var webClient = new WebClient();
					var image = webClient.UploadFile(wallUploadServer.UploadUrl, fileImage);

					var wallPhoto = _api.Photo.SaveWallPhoto(Encoding.ASCII.GetString(image), null);

					var attachDoc = webClient.UploadFile(documentUploadServer.UploadUrl, fileDoc);

					var docs = _api.Docs.Save(Encoding.ASCII.GetString(attachDoc), attach);

					attachments.Add(wallPhoto[0]);
					attachments.Add(docs[0].Instance);

					// Group walls are addressed by a negated id, so group 12345 posts to owner
					// -12345.
					_api.Wall.Post(new WallPostParams
					{
						Message = comment, Attachments = attachments, OwnerId = -groupId //это группы имеют отриц id
					});

					return true;
				}
				catch (Exception)
				{
					// Any failure in resolving, uploading, saving or posting is reported only as
					// false.
					return false;
				}
			});
		}
	}
}
