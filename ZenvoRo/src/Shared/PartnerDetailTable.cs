using System;
using SQLite;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// The partner the generic app signed in with, kept in the local database so the next start
    /// runs as that partner again (MainActivity.UpdatePartnerTheme). One row at most.
    /// </summary>
    public class PartnerDetailTable
    {
        [PrimaryKey]
        public Guid PartnerID { get; set; }
        public int ClientID { get; set; }
        public string APPName { get; set; }
        public string Domain { get; set; }
        public string PrimaryColor { get; set; }
        public string LogoURL { get; set; }
    }
}
