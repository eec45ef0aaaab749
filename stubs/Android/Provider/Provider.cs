// Stand-in for Android.Provider: the system's content providers and media intents that the app
// names. The device has no contacts app: a pick of a contact is an intent outside the app.
namespace Android.Provider
{
    public static partial class ContactsContract
    {
        public static partial class Contacts
        {
            public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.contacts/contacts");
            public static class InterfaceConsts
            {
                public const string DisplayName = "display_name";
                public const string Id = "_id";
            }
        }

        public static partial class CommonDataKinds
        {
            public static partial class Phone
            {
                public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.contacts/data/phones");
                public const string Number = "data1";
            }
        }
    }

    public static partial class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
