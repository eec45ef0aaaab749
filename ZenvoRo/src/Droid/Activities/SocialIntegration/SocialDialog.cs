/*
 * Shows a bottom dialog for linking a Yelp or Foursquare business page and, on success, updates
 * that network's row in the social list. The constructor builds the dialog and shows it at once.
 * Confirm with a non-empty URL runs ConnectPage, which checks the URL on the server, fetches the
 * project's app setting id and then saves the page; each step runs only if the one before it
 * succeeded. A saved page raises the stored social list count by one, replaces the network's entry
 * in the shared static list with one titled by the page name, and refreshes that row.
 */
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZenvoRo.Droid.Utilities;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid.Activities.SocialIntegration
{
    /// <summary>
    /// The dialog that links Yelp or Foursquare, shown by its constructor: the person enters the
    /// business page's URL, the server checks it, and it is saved as the network's page.
    /// </summary>
    public class SocialDialog
    {
        SocialList socialListContext;
        eSocialType socialTypeId;
        Dialog dialog;
        EditText mUrl;
        TextView mError;

        public SocialDialog(SocialList socialListContext, eSocialType socialTypeId)
        {
            this.socialListContext = socialListContext;
            this.socialTypeId = socialTypeId;
            // Any type other than Yelp gets the Foursquare texts below.
            bool yelp = socialTypeId == eSocialType.eYelpTypeid;
            var localization = Customer.LoggedInCustomer.SelectedProject.LanguageProject;
            dialog = new Dialog(socialListContext);
            dialog.SetContentView(Resource.Layout.socialdialog);

            TextView mTitle = dialog.FindViewById<TextView>(Resource.Id.tv_title);
            TextView mContent = dialog.FindViewById<TextView>(Resource.Id.tv_content);
            Button mCancel = dialog.FindViewById<Button>(Resource.Id.bt_cancel);
            Button mConfirm = dialog.FindViewById<Button>(Resource.Id.bt_confirm);
            mUrl = dialog.FindViewById<EditText>(Resource.Id.et_url);
            mError = dialog.FindViewById<TextView>(Resource.Id.tv_error);
            mTitle.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Bold);
            mContent.SetTypeface(AppFont.GetTextLight(socialListContext), TypefaceStyle.Normal);

            // Localized texts win when present; ?? falls back to the built-in constants when the
            // project has no localization or the key is missing.
            mTitle.Text = yelp ? localization?.yelp ?? StringConstant.YELP : localization?.foursquare ?? StringConstant.FOURSQAURE;
            mContent.Text = localization?.enter_your_business_page_url ?? StringConstant.SUB_HEADER_YELP_AND_FOURSQAURE;
            mUrl.Hint = yelp ? StringConstant.YELP_PLACEHOLDER : StringConstant.FOURSQAURE_PLACEHOLDER;
            dialog.Window.SetGravity(GravityFlags.Bottom);
            mConfirm.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            mCancel.SetTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            dialog.Show();

            mCancel.Click += (sender, e) => dialog.Dismiss();
            mConfirm.Click += (o, e) =>
            {
                var url = mUrl.Text.Trim();
                // A blank URL is ignored, and the dialog stays open.
                if (!string.IsNullOrEmpty(url))
                    ConnectPage(url);
            };
        }

        async void ConnectPage(string url)
        {
            socialListContext.DisplayLoader("");
            // The URL is passed twice, with the network type as an int. The reply is then compared
            // as text with "valid" and "invalid".
            var valid = await SocialConnect.CheckYelpUrl(url, url, (int)socialTypeId);
            // Only a "valid" reply fetches the setting id, and only a non-null id is saved, so a
            // failure at any step leaves saved false.
            var socialSettingId = valid == "valid" ? await SocialConnect.GetProjectAppSettingId() : null;
            var saved = socialSettingId != null && await SocialConnect.SaveSocailLoginDataToServer(socialSettingId, url, url, (int)socialTypeId);
            socialListContext.HideLoader();
            if (!saved)
            {
                // An "invalid" reply gets the network's URL alert. Any other failure, such as a
                // failed fetch or a failed save, gets the generic message.
                mError.Text = valid == "invalid" ? (socialTypeId == eSocialType.eYelpTypeid ? StringConstant.YELP_URL_ALERT : StringConstant.FOURSQUARE_URL_ALERT) : AppConstant.SOMETHINGWENTWRONG;
                mError.Visibility = ViewStates.Visible;
                // Returns with the dialog still open, so the URL can be corrected and confirmed
                // again.
                return;
            }
            var count = Utility.GetSocialListCount(socialListContext, AppConstant.SOCIAL_LISTCOUNT);
            Utility.SaveSocialListCount(socialListContext, AppConstant.SOCIAL_LISTCOUNT, count + 1);
            int socialpos = SocialListCustomAdapter.socialList.FindIndex(x => x.Socialtypeid == socialTypeId);
            var itemData = SocialListCustomAdapter.socialList[socialpos];
            // The page's name is the last part of its URL.
            string page = url.Split('?')[0].Split('/').Last(s => s.Length > 0);
            // The page name is the URL with any query cut off and empty segments skipped; for
            // example "biz/my-cafe/?x=1" splits into "biz", "my-cafe" and an empty segment, giving
            // "my-cafe". The new entry keeps the row's type, title and image.
            SocialListCustomAdapter.socialList[socialpos] = new SocialMenu(itemData.Socialtypeid, itemData.SetTitle, itemData.ImageName, page, "");
            dialog.Dismiss();
            // The adapter position for this entry is its list index plus one.
            socialListContext.mAdapter.NotifyItemChanged(socialpos + 1);
        }
    }
}
