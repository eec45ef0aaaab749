/*
 * Checks the app's start-up: the permission prompt, the choice between the classic and generic
 * sign-in screens, and the offline splash. It also checks that permissions already granted, and
 * links received in the background, open each screen only once. Some tests change the backend's
 * partner data or the device's files before the app reads them.
 */
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    public class StartTests
    {
        [Fact]
        public async Task Classic_app_asks_permissions_then_opens_the_password_sign_in()
        {
            await using var phone = await Phone.Start();
            // Run reads the current screen; before any answer is given, the app waits on the
            // permission prompt.
            Assert.Contains("prompt: allow access?", phone.Run("screen"));
            var screen = phone.Do("allow");
            Assert.Contains("activity: Login", screen);
            Assert.Contains("#txt_username", screen);
            Assert.Contains("#txt_password", screen);
        }

        [Fact]
        public async Task A_missing_locale_file_keeps_the_default_texts_and_the_password_sign_in()
        {
            await using var phone = await Phone.Start();
            // The partner's locale URL points at a file the CDN does not have, so the default
            // texts must remain.
            phone.Backend.Data.PartnerByClientId(1001).LocaleURL = "https://cdn.zenvoro.example/locale/xx.json";
            var screen = phone.Do("allow");
            Assert.Contains("activity: Login", screen);
            Assert.Contains("#txt_password hint=\"Password\"", screen);
        }

        [Fact]
        public async Task Generic_app_opens_the_partner_lookup_sign_in()
        {
            await using var phone = await Phone.Start(generic: true);
            // Even with permissions denied, the generic app reaches its partner lookup sign-in.
            Assert.Contains("activity: LoginV2", phone.Do("deny"));
        }

        [Fact]
        public async Task Offline_start_shows_the_network_alert_and_stays_on_the_splash()
        {
            await using var phone = await Phone.Start(online: false);
            var screen = phone.Do("allow");
            Assert.Contains("activity: MainActivity", screen);
            Assert.Contains("Network Error!", screen);
        }

        [Fact]
        public async Task With_one_permission_granted_the_others_are_asked_apart_and_sign_in_opens_once()
        {
            await using var phone = await Phone.Start();
            // Writing permissions.txt in the device's data folder marks the camera as already
            // granted before the restart.
            File.WriteAllText(Path.Combine(phone.Device.DataDir, "permissions.txt"), "android.permission.CAMERA\n");
            var screen = phone.Do("restart", "allow", "allow", "allow", "allow");
            Assert.Contains("activity: Login", screen);
            // The absence of a stack line means the Login screen was opened only once.
            Assert.DoesNotContain("stack:", screen);
        }

        [Fact]
        public async Task A_link_while_the_app_is_in_the_background_opens_one_screen()
        {
            await using var phone = await Phone.Start();
            MenuTests.Home(phone);
            // The link arrives while Home is open, and exactly one Getstarted is added on top.
            var screen = phone.Do("link https://my.app-host.example/incompatible-device");
            Assert.Contains("stack: Getstarted > Home > Getstarted", screen);
            Assert.DoesNotContain("Getstarted > Getstarted", screen);
        }
    }
}
