using System;
using ZenvoRo.Shared.Models;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// One partner as the reseller API sends it: the "data" of GET /v1/partner/{id} and each item
    /// of GET /v1/partner/email.
    /// </summary>
    public class PartnerData
    {
        public Guid PartnerID { get; set; }
        public int ClientID { get; set; }
        public string Name { get; set; }
        public string Domain { get; set; }
        public PartnerColors colors { get; set; }
        public string Favicon { get; set; }
        public string Logo { get; set; }

        /// <summary>
        /// Trial days given to an account created for this partner.
        /// </summary>
        public int Trail { get; set; }

        /// <summary>
        /// Login view type (31412 password, 31413 emailed link); 0 or less means emailed link.
        /// </summary>
        public int Signuptype { get; set; }
        public string Locale { get; set; }
        public string LocaleURL { get; set; }
    }
}
