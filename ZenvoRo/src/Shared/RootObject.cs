using System.Collections.Generic;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// The reseller API's reply envelope, {"status":200,"message":"Success","data":…}. Callers
    /// check status and message here and read "data" from the parsed JSON themselves.
    /// </summary>
    public class RootObject
    {
        public int status { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Reply of GET /v1/partner/email: every partner account the email belongs to.
    /// </summary>
    public class PartnerList
    {
        public int status { get; set; }
        public string message { get; set; }
        public List<PartnerData> data { get; set; }
    }

    /// <summary>
    /// Reply of POST /v1/partner/{id}/account (Partner.CreateAccount), the same envelope.
    /// </summary>
    public class ResponseData
    {
        public int status { get; set; }
        public string message { get; set; }
    }
}
