// Stand-in for the small system namespaces the app names: Android.Telephony, Android.Speech,
// Android.Hardware.Biometrics / Camera2 and Android.Net.Http. The device has no telephony, speech
// recognizer, biometric sensor or camera.
namespace Android.Telephony
{
    public partial class TelephonyManager : Java.Lang.Object
    {
        internal TelephonyManager() { }
    }
}

namespace Android.Speech
{
    public partial class SpeechRecognizer : Java.Lang.Object
    {
        SpeechRecognizer() { }
        /// <summary>The device has no speech recognition service.</summary>
        public static bool IsRecognitionAvailable(Android.Content.Context context) => false;
    }
}

namespace Android.Hardware.Biometrics
{
    public partial class BiometricPrompt : Java.Lang.Object
    {
        BiometricPrompt() { }
    }
}

namespace Android.Hardware.Camera2
{
    public partial class CameraManager : Java.Lang.Object
    {
        internal CameraManager() { }
    }
}

namespace Android.Net.Http
{
    public partial class SslError : Java.Lang.Object
    {
        internal SslError() { }
    }
}
