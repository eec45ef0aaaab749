/*
 * Builds the login or home intent: generic apps get LoginV2 and HomeV2, others get Login and Home,
 * decided by AppDetail.Instance.IsGenericApp at call time.
 */
using Android.Content;

namespace ZenvoRo.Droid
{
	public class VersionProvider
	{
		public VersionProvider ()
		{
			
		}

		public static Intent GetLoginIntent(Context mLoginContext){
			if (Shared.AppDetail.Instance.IsGenericApp) {
				return new Intent (mLoginContext, typeof(LoginV2));
			} else {
				return new Intent (mLoginContext, typeof(Login));
			}
		}

		public static Intent GetHomeIntent(Context mHomeContext){
			if (Shared.AppDetail.Instance.IsGenericApp) {
				return new Intent (mHomeContext, typeof(HomeV2));
			} else {
				return new Intent (mHomeContext, typeof(Home));
			}
		}
	}
}
