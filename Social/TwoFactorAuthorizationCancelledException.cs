/*
 * Exception type that adds nothing beyond what Exception provides.
 */
using System;

namespace Social
{
	public class TwoFactorAuthorizationCancelledException : Exception
	{
		
	}
}
