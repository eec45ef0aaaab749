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
            phone.Backend.Data.PartnerByClientId(1001).LocaleURL = "https://cdn.zenvoro.example/locale/xx.json";
            var screen = phone.Do("allow");
            Assert.Contains("activity: Login", screen);
            Assert.Contains("#txt_password hint=\"Password\"", screen);
        }

        [Fact]
        public async Task Generic_app_opens_the_partner_lookup_sign_in()
        {
            await using var phone = await Phone.Start(generic: true);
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
    }
}
