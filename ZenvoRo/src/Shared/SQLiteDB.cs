using System;
using System.IO;
using System.Linq;
using SQLite;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// The app's local database, a file in the device's data folder. It holds only the partner
    /// table, which exists only while a partner is saved: it is created with its row and dropped at
    /// sign-out.
    /// </summary>
    public static class SQLiteDB
    {
        const string DB_FILE_NAME = "ZenvoRo.db3";

        static string DatabasePath
        {
            get { return Path.Combine(Android.App.Application.Context.FilesDir.AbsolutePath, DB_FILE_NAME); }
        }

        // A connection per call: the path is read each time, so it always follows the device's
        // current data folder.
        static SQLiteConnection Open()
        {
            return new SQLiteConnection(DatabasePath);
        }

        /// <summary>
        /// Opens the database, creating its file on the first start.
        /// </summary>
        public static void SetupLocalDB()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(DatabasePath));
            using (var db = Open())
            {
                db.ExecuteScalar<int>("PRAGMA user_version");
            }
        }

        /// <summary>
        /// True when a partner is saved: the table exists and holds a row.
        /// </summary>
        public static bool CheckTableExist()
        {
            using (var db = Open())
            {
                return db.GetTableInfo(nameof(PartnerDetailTable)).Count > 0
                    && db.Table<PartnerDetailTable>().Count() > 0;
            }
        }

        /// <summary>
        /// Saves the given partner as the only row.
        /// </summary>
        public static void CreatePartnerDetailTable(PartnerData partner)
        {
            var row = new PartnerDetailTable
            {
                PartnerID = partner.PartnerID,
                ClientID = partner.ClientID,
                APPName = partner.Name,
                Domain = partner.Domain,
                PrimaryColor = partner.colors != null ? partner.colors.primary : null,
                LogoURL = partner.Logo
            };

            using (var db = Open())
            {
                db.RunInTransaction(() =>
                {
                    db.CreateTable<PartnerDetailTable>();
                    db.DeleteAll<PartnerDetailTable>();
                    db.Insert(row);
                });
            }
        }

        public static void DeletePartnerDetailTable()
        {
            using (var db = Open())
            {
                db.DropTable<PartnerDetailTable>();
            }
        }

        /// <summary>
        /// The saved partner, or null when none is saved.
        /// </summary>
        public static PartnerDetailTable PartnerDetailTableAllData()
        {
            using (var db = Open())
            {
                if (db.GetTableInfo(nameof(PartnerDetailTable)).Count == 0)
                    return null;
                return db.Table<PartnerDetailTable>().FirstOrDefault();
            }
        }

        /// <summary>
        /// The saved partner's name, else the name the app runs under.
        /// </summary>
        public static string GetAppName()
        {
            var partner = PartnerDetailTableAllData();
            return partner != null && !string.IsNullOrEmpty(partner.APPName) ? partner.APPName : AppDetail.Instance.Name;
        }

        /// <summary>
        /// The saved partner's logo address, or "" when none is saved.
        /// </summary>
        public static string GetLogoUrl()
        {
            var partner = PartnerDetailTableAllData();
            return partner != null && partner.LogoURL != null ? partner.LogoURL : string.Empty;
        }
    }
}
