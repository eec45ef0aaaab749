/*
 * Builds a record tying a device token to the app and, if someone is signed in, to their user and
 * selected project. It then posts the record as JSON to the notification device-token endpoint
 * without waiting for the reply.
 */
using System;

namespace ZenvoRo.Shared
{
    [Serializable]
    public class DeviceInfo
    {
        public Guid ResellerAppID { get; set; }
        public string DeviceTokenID { get; set; }
        public int DeviceType { get; set; }
        public Guid LoggedInProjectID { get; set; }
        public Guid LoggedInUserID { get; set; }
        public DateTime LastLoggedInDate { get; set; }
        public Byte IsDeviceActive { get; set; }

       /// <summary>
       /// The timestamp is local time from DateTime.Now, and the device type is always Android.
       /// userID must be in Guid format, or new Guid throws.
       /// </summary>
       public DeviceInfo(string fcmToken)
        {
            ResellerAppID = AppDetail.Instance.AppID;
            DeviceTokenID = fcmToken;
            LastLoggedInDate = DateTime.Now;
            DeviceType = (int)eDeviceType.Android;
            if (Customer.LoggedInCustomer != null)
            {
                LoggedInUserID = new Guid(Customer.LoggedInCustomer.userID);
                LoggedInProjectID = Customer.LoggedInCustomer.SelectedProject.ProjectID;
            }
        }

        /// <summary>
        /// Because this is async void, callers can't await it or see its failures; errors inside
        /// the try are only written to the console. The whole object, every public property, is the
        /// request body.
        /// </summary>
        public async void UpdatedDeviceInfo()
        {
            try
            {
                var url = MOApiUrls.RESELLER_API + "/v1/notification/deviceToken";
                string deviceInfoJson = Newtonsoft.Json.JsonConvert.SerializeObject(this);

                var apiResponse = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.ePost, deviceInfoJson, "X-Api-Key", "application/json");

                if (apiResponse[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    RootObject jsonResults = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(apiResponse[(int)MOUtility.eResult.eData]);
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }
        }

        public static void SyncDeviceToken(string deviceToken)
        {
            // Null or empty tokens send nothing.
            if (!string.IsNullOrEmpty(deviceToken))
            {
                DeviceInfo deviceInfo = new DeviceInfo(deviceToken);
                deviceInfo.UpdatedDeviceInfo();
            }
        }
    }
}
