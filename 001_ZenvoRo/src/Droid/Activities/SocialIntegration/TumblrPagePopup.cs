using System.Collections.Generic;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid.Activities.SocialIntegration
{
    /// <summary>
    /// The picker of the Tumblr blog to link, shown by its constructor.
    /// </summary>
    public class TumblrPagePopup
    {
        public TumblrPagePopup(SocialList socialListContext, List<ThumblrBlog> blogs, string appSettingId, string oauthToken, string oauthSecret, string blogName)
        {
        }
    }
}
