/*
 * Drives the Home screen's side menu on a simulated phone. Each test starts a fresh Phone, signs
 * in through Home and sends text commands with Do. Do returns a dump of the resulting screen, and
 * the assertions search it for widget ids, texts, activity names and page URLs. Other test classes
 * reuse Home as their usual way into a signed-in session. Some tests change the backend's data
 * before signing in, so the app reads the changed data on its first requests.
 */
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    public class MenuTests
    {
        // Signs in, then opens Home with the session in memory.
        internal static string Home(Phone phone, string email = "ana@zenvoro.example") =>
            phone.SignIn(email, "Secret123", "start Home");

        [Fact]
        public async Task Menu_opens_with_the_user_and_business_and_closes()
        {
            await using var phone = await Phone.Start();
            // The drawer must be closed on arrival, so finding it later proves that the menu tap
            // opened it.
            Assert.DoesNotContain("#left_drawer", Home(phone));
            var menu = phone.Do("tap menuButton");
            Assert.Contains("\"Welcome Ana Moreno!\"", menu);
            Assert.Contains("#menu_bizname \"Ana's Bakery\"", menu);
            Assert.Contains("#menu_location \"Springfield, IL\"", menu);
            Assert.Contains("#manageProject_text", menu);
            Assert.DoesNotContain("#help_text", menu);
            Assert.DoesNotContain("#left_drawer", phone.Do("tap Closemenu"));
        }

        [Fact]
        public async Task Entries_open_their_pages()
        {
            await using var phone = await Phone.Start();
            Home(phone);
            // One Do call can take several commands, and it returns the screen after the last of
            // them.
            Assert.Contains("page=http://create.vendor-portal.example/316039/faq-m-7", phone.Do("tap menuButton", "tap faq_text"));
            Assert.Contains("activity: Home", phone.Do("tap CloseWebView_action"));
            Assert.Contains("page=https://www.zenvoro.example/terms", phone.Do("tap menuButton", "tap terms_text"));
            Assert.Contains("activity: Home", phone.Do("tap iv_back"));
            var notes = phone.Do("tap menuButton", "tap notification_text");
            Assert.Contains("activity: NavTabWebviewActivity", notes);
            Assert.Contains("/notifications", notes);
            // Each back leaves the page that was just opened, so the menu is opened again from
            // Home for every entry.
            Assert.Contains("activity: Bizoption", phone.Do("back", "tap menuButton", "tap manageProject_text"));
            Assert.Contains("in front: the browser with http://www.anasbakery.example", phone.Do("back", "tap menuButton", "tap profile_icon"));
        }

        [Fact]
        public async Task A_website_without_www_or_scheme_opens_in_the_browser()
        {
            await using var phone = await Phone.Start();
            lock (phone.Backend.Data.Sync) phone.Backend.Data.Projects.Find(p => p.Domain == "www.solostudio.example").Domain = "solostudio.example";
            Home(phone, "solo@zenvoro.example");
            Assert.Contains("in front: the browser with http://solostudio.example", phone.Do("tap menuButton", "tap profile_icon"));
        }

        [Fact]
        public async Task Privacy_page_sends_its_mail_link_to_the_mail_app_and_loads_others_in_place()
        {
            await using var phone = await Phone.Start();
            Home(phone);
            Assert.Contains("page=https://www.zenvoro.example/privacy", phone.Do("tap menuButton", "tap privacy_text"));
            var mail = phone.Do("web mailto:legal@sample-review.example");
            Assert.Contains("the mail app with mailto:legal@sample-vendor.example?subject=PrivacyPolicy", mail);
            var screen = phone.Do("back", "web https://www.zenvoro.example/cookies");
            Assert.Contains("page=https://www.zenvoro.example/cookies", screen);
            Assert.DoesNotContain("dialog:", screen);
        }

        [Fact]
        public async Task Log_out_asks_first_then_clears_the_session()
        {
            await using var phone = await Phone.Start();
            // A push token is registered before sign-in so that the sign-out step can be checked
            // on that token's backend record.
            phone.Do("token tok-out");
            Home(phone);
            var ask = phone.Do("tap menuButton", "tap signout_text");
            Assert.Contains("Are you sure you want to log out?", ask);
            Assert.Contains("activity: Home", phone.Do("tap Cancel"));
            Assert.Contains("#menu_welcome", phone.Do("tap menuButton"));
            Assert.Contains("activity: Login", phone.Do("tap signout_text", "tap Log Out"));
            // After a confirmed log out the token stays registered, but its user ID is reset to
            // the empty GUID.
            Assert.Equal(System.Guid.Empty.ToString(), phone.Backend.Data.DeviceTokens["tok-out"].LoggedInUserID);
            // A restart shows that the session was cleared on the device as well as on screen.
            Assert.Contains("activity: Login", phone.Do("restart"));
        }

        [Fact]
        public async Task Sign_out_button_leaves_at_once_and_one_project_hides_manage_projects()
        {
            await using var phone = await Phone.Start();
            Home(phone, "solo@zenvoro.example");
            Assert.DoesNotContain("#manageProject_text", phone.Do("tap menuButton"));
            // The plain signout button skips the confirmation dialog that signout_text shows.
            Assert.Contains("activity: Login", phone.Do("tap signout"));
        }
    }
}
