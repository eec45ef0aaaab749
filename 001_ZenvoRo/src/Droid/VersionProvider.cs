using Android.Content;

namespace ZenvoRo.Droid
{
	public class VersionProvider
	{
		public VersionProvider ()
		{
			
		}

		/// <summary>
		/// Generic apps use the V2 login and home screens, while partner-specific apps use the
		/// classic ones. Both methods read the same flag, so login and home always match.
		/// </summary>
		public static Intent GetLoginIntent(Context mLoginContext){
			if (Shared.AppDetail.Instance.IsGenericApp) {
				var intent = new Intent (mLoginContext, typeof(LoginV2));
				return intent;
			} else {
				var intent = new Intent (mLoginContext, typeof(Login));
				return intent;
			}
		}

		public static Intent GetHomeIntent(Context mHomeContext){
			if (Shared.AppDetail.Instance.IsGenericApp) {
				var intent = new Intent (mHomeContext, typeof(HomeV2));
				return intent;
			} else {
				var intent = new Intent (mHomeContext, typeof(Home));
				return intent;
			}
		}
	}
}
