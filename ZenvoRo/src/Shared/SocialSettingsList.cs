/*
 * Holds the models behind the social-account settings rows. SocialMenu derives its subtitle, image
 * name, button caption and connection flags from one StatusName string: empty means not connected,
 * "error" means a reconnect is needed, and any other value counts as connected. SocialStatus and
 * SocialSettingsIdList are plain JSON mapping types read by Newtonsoft.Json.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace ZenvoRo.Shared
{
    public class SocialMenu
    {
        /// <summary>
        /// Base name only; SetImageName adds the _active or _inactive suffix.
        /// </summary>
        public readonly string ImageName;
        /// <summary>
        /// Must not be null: SetSubTitle and NeedReconnect call Equals on it directly, which throws
        /// on null. The constructor default of "" keeps it non-null.
        /// </summary>
        public string StatusName;
        public eSocialType Socialtypeid { get; private set; }
        public SocialMenu(eSocialType socialtypeid, string tittle, string imageName, string statusName = "", string subtittle = "")
        {
            Socialtypeid = socialtypeid;
            ImageName = imageName;
            StatusName = statusName;
            SetTitle = tittle;
        }
        public string SetSubTitle
        {
            get
            {
                // Example: "error" gives "Something went wrong"; "" gives ""; a connected status
                // is shown as is.
                if (StatusName.Equals("error"))
                    return "Something went wrong";
                else
                    return StatusName;
            }

        }
        public string SetTitle { get; private set; }
        public string SetImageName
        {
            get
            {
                // Example: ImageName "fb" with status "" or "error" gives "fb_inactive"; with any
                // other status it gives "fb_active".
                if (string.IsNullOrEmpty(StatusName) || StatusName.Equals("error"))
                {
                    return string.Format("{0}_inactive", ImageName);
                }
                else
                {
                    return string.Format("{0}_active", ImageName);
                }
            }

        }

        public string SetButtonTittle
        {
            get
            {
                // When the project has localized texts, the caption comes from them in the same
                // three-way split used in the fixed-English branch.
                if (Customer.LoggedInCustomer.SelectedProject.LanguageProject != null)
                {
                    var localization = Customer.LoggedInCustomer.SelectedProject.LanguageProject;

                    if (string.IsNullOrEmpty(StatusName))
                    {
                        if (!string.IsNullOrEmpty(localization.connect))
                        {
                            return localization.connect;
                        }
                    }
                    else if (StatusName.Equals("error"))
                    {
                        if (!string.IsNullOrEmpty(localization.reconnect))
                        {
                            return localization.reconnect;
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(localization.disconnect))
                        {
                            return localization.disconnect;
                        }
                    }
                    return localization.disconnect;
                }
                else
                {
                    // With no localization, fixed English captions are used, chosen by the same
                    // empty / "error" / other rule.
                    if (string.IsNullOrEmpty(StatusName))
                    {
                        return "Connect";
                    }
                    else if (StatusName.Equals("error"))
                    {
                        return "Reconnect";
                    }
                    else
                    {
                        return "Disconnect";
                    }
                }
            }
            // Assigning a button title writes StatusName, so it also changes IsConnected,
            // NeedReconnect, the subtitle and the image name.
            set
            {
                StatusName = value;
            }
        }

        public bool IsConnected
        {
            get
            {
                // Uses the same test as SetImageName, so the connected flag and the "_active"
                // image always agree.
                if (string.IsNullOrEmpty(StatusName) || StatusName.Equals("error"))
                    return false;
                else
                    return true;
            }

        }

        public bool NeedReconnect
        {
            get
            {
                // True only for the exact, case-sensitive status "error"; an empty status gives
                // false here even though it also means not connected.
                if (StatusName.Equals("error"))
                    return true;
                else
                    return false;
            }

        }
    }

    /// <summary>
    /// Networkid is an int, so it reads as 0 when the JSON omits it or sends null.
    /// </summary>
    [Serializable]
    public class SocialStatus
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Name { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "imageurl", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Imageurl { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "networkid", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Networkid { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "profileurl", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Profileurl { get; set; }
    }

    /// <summary>
    /// Both IDs are mapped as strings, so numeric values from the JSON are kept as text with no
    /// parsing.
    /// </summary>
    public class SocialSettingsIdList
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "SocialMediaTypeID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SocialMediaTypeID { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "ID", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ID { get; set; }
    }
}
