using System;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// The identity the app runs under: which partner it belongs to, that partner's domain (the
    /// root of every company host in MOApiUrls), its name and brand colour. It starts as the build's
    /// default partner; the generic app switches it to the partner a user signs in with.
    /// </summary>
    public class AppDetail
    {
        // The identities the backend knows for the two builds. Keep these values as they are.
        static readonly Guid CLASSIC_PARTNER_ID = new Guid("3f2504e0-4f89-41d3-9a0c-0305e82c3301");
        const int CLASSIC_CLIENT_ID = 1001;
        static readonly Guid GENERIC_PARTNER_ID = new Guid("3f2504e0-4f89-41d3-9a0c-0305e82c3300");
        const int GENERIC_CLIENT_ID = 1000;
        const string DEFAULT_NAME = "ZenvoRo";
        const string DEFAULT_DOMAIN = "zenvoro.example";
        const string DEFAULT_COLOR = "#1E88E5";
        static readonly Guid APP_ID = new Guid("5b1d7a2e-3c64-4f0e-9a8d-2e7c1f4b6a90");

        static AppDetail m_instance;

        public static AppDetail Instance
        {
            get
            {
                if (m_instance == null)
                    m_instance = CreateDefault();
                return m_instance;
            }
        }

        public Guid AppID { get; private set; }
        public Guid PartnerID { get; private set; }
        public int ClientID { get; private set; }
        public string Name { get; private set; }
        public string Domain { get; private set; }
        public string HexColor1 { get; private set; }
        public bool IsGenericApp { get; private set; }

        /// <summary>
        /// The partner's configuration as the reseller API last sent it (Customer.CheckLoginView);
        /// null until then.
        /// </summary>
        public PartnerData PartnerData { get; set; }

        /// <summary>
        /// The partner's texts. Never null: the English defaults until the partner's locale loads.
        /// </summary>
        public LocalizationData LanguagePartner { get; set; } = new LocalizationData();

        private AppDetail(Guid partnerId, int clientId, string name, string domain, string primaryColor)
        {
            AppID = APP_ID;
            PartnerID = partnerId;
            ClientID = clientId;
            Name = name;
            Domain = domain;
            HexColor1 = primaryColor;
            IsGenericApp = AppConfig.IS_GENERIC_APP;
        }

        static AppDetail CreateDefault()
        {
            return AppConfig.IS_GENERIC_APP
                ? new AppDetail(GENERIC_PARTNER_ID, GENERIC_CLIENT_ID, DEFAULT_NAME, DEFAULT_DOMAIN, DEFAULT_COLOR)
                : new AppDetail(CLASSIC_PARTNER_ID, CLASSIC_CLIENT_ID, DEFAULT_NAME, DEFAULT_DOMAIN, DEFAULT_COLOR);
        }

        /// <summary>
        /// Back to the build's default partner, with default texts and no partner data.
        /// </summary>
        public static void ResetInstance()
        {
            m_instance = CreateDefault();
        }

        /// <summary>
        /// Runs the app as the given partner; the build kind (IsGenericApp) is kept. A missing
        /// colour keeps the default one, because every screen parses HexColor1.
        /// </summary>
        public static void ResetInstance(Guid partnerId, int clientId, string name, string domain, string primaryColor)
        {
            m_instance = new AppDetail(partnerId, clientId, name, domain,
                                       string.IsNullOrEmpty(primaryColor) ? DEFAULT_COLOR : primaryColor);
        }
    }
}
