/*
 * Immutable outcome of an authorization attempt, and Token stays null when it is built with the
 * single-argument constructor.
 */
using System.Windows.Controls;

namespace Social
{
	public class SocialPublishAuthorizeResult
	{
		public SocialPublishAuthorizeResult(SocialPublishAuthorizeResultEnum result)
		{
			Result = result;
		}

		public SocialPublishAuthorizeResult(SocialPublishAuthorizeResultEnum result, string token)
		{
			Token = token;
			Result = result;
		}


		public string Token { get; }
		public SocialPublishAuthorizeResultEnum Result { get; }
	}

	public enum SocialPublishAuthorizeResultEnum
	{
		Success,
		IncorrectTwoFactorCode,
		Fail,
		Cancelled
	}
}
