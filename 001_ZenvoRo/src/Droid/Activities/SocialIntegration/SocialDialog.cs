using ZenvoRo.Shared;

namespace ZenvoRo.Droid.Activities.SocialIntegration
{
    /// <summary>
    /// The dialog that links Yelp or Foursquare, shown by its constructor.
    /// </summary>
    public class SocialDialog
    {
        public SocialDialog(SocialList socialListContext, eSocialType socialTypeId)
        {
        }
    }
}
