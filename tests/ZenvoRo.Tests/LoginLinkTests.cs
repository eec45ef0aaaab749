/*
 * Drives sign-in by emailed link for the classic variant. The default partner is switched to the
 * link login type before the first screen appears. `RequestLink` asks for a link and reads it back
 * from the backend's mail records. Links are then opened either with `restart` (a cold start) or
 * with `link` (into the running app), and the backend's `UsedUtc` shows whether a link was spent.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    /// <summary>The classic app whose partner signs in by an emailed login link (login type 31413).</summary>
    public class LoginLinkTests
    {
        static async Task<Phone> LinkPartnerPhone()
        {
            var phone = await Phone.Start();
            // This must run before `allow`, so that the login screen is built in link mode.
            phone.Backend.Data.Partners.First(p => p.ClientID == 1001).Signuptype = 31413;
            phone.Do("allow");
            return phone;
        }

        static string RequestLink(Phone phone, string email)
        {
            phone.Do("type txt_username " + email, "tap buttonlogin");
            // `Last` picks the newest login-link mail to that address, so a second request returns
            // its own link.
            return phone.Backend.Data.Mails.Last(m => m.Kind == "login-link" && m.To == email).Link;
        }

        [Fact]
        public async Task Send_login_link_mails_the_link_and_shows_EmailSuccess()
        {
            await using var phone = await LinkPartnerPhone();
            // `Run("screen")` reads the current screen without performing an action.
            var login = phone.Run("screen");
            Assert.Contains("\"Send Login Link\"", login);
            // In link mode the password field is not shown.
            Assert.DoesNotContain("#txt_password", login);

            RequestLink(phone, "ana@zenvoro.example");
            var screen = phone.Run("screen");
            Assert.Contains("activity: EmailSuccess", screen);
            Assert.Contains("We sent a login link to ana@zenvoro.example", screen);
            Assert.Contains("activity: Login", phone.Do("tap btn_login"));
        }

        [Theory]
        [InlineData("", "Please enter your email address")]
        [InlineData("not-an-email", "Please enter a valid email address")]
        [InlineData("nobody@zenvoro.example", "This email is not linked to an account")]
        public async Task Send_login_link_rejects_a_missing_bad_or_unknown_email(string email, string message)
        {
            await using var phone = await LinkPartnerPhone();
            // For the empty case nothing is typed; the button is tapped straight away.
            var screen = email == "" ? phone.Do("tap buttonlogin") : phone.Do("type txt_username " + email, "tap buttonlogin");
            Assert.Contains("activity: Login", screen);
            Assert.Contains(message, screen);
            // Every refusal happens before a mail is sent.
            Assert.Empty(phone.Backend.Data.Mails);
        }

        [Fact]
        public async Task The_mailed_link_signs_in_on_a_cold_start_and_is_spent()
        {
            await using var phone = await LinkPartnerPhone();
            var link = RequestLink(phone, "ana@zenvoro.example");
            var screen = phone.Do("restart " + link);
            Assert.Contains("activity: Getstarted", screen);
            // Signing in with the link marks it used.
            Assert.NotNull(phone.Backend.Data.LoginLinks.Single().UsedUtc);
        }

        [Fact]
        public async Task A_made_up_or_spent_link_shows_Invalid_Login_Link_and_incompatible_device_opens_sign_in()
        {
            await using var phone = await LinkPartnerPhone();
            RequestLink(phone, "solo@zenvoro.example");
            // Marking the link used by hand makes it spent without signing in.
            phone.Backend.Data.LoginLinks.Single().UsedUtc = DateTime.UtcNow;
            var screen = phone.Do("link " + phone.Backend.Data.LoginLinks.Single().Link);
            Assert.Contains("Invalid Login Link", screen);
            // A link the backend never issued gives the same dialog, even on a cold start.
            Assert.Contains("Invalid Login Link", phone.Do("restart https://my.qa.sample-host.example/idtoken/lt000made000up"));

            // This link opens sign-in with no dialog and no crash.
            screen = phone.Do("restart https://my.app-host.example/incompatible-device");
            Assert.Contains("activity: Login", screen);
            Assert.DoesNotContain("dialog:", screen);
            Assert.DoesNotContain("crash:", screen);
        }

        [Fact]
        public async Task A_link_while_signed_in_asks_to_log_out_and_then_signs_in_with_it()
        {
            await using var phone = await LinkPartnerPhone();
            var link = RequestLink(phone, "ana@zenvoro.example");
            phone.Do("tap btn_login");
            // Signing in with the second account's link gives the phone a session that the first
            // link can then collide with.
            phone.Do("link " + RequestLink(phone, "solo@zenvoro.example"));
            Assert.Contains("Already Logged In", phone.Do("link " + link));
            // Cancel keeps the current session, and Get Started moves on so that the next link
            // arrives over a later screen.
            phone.Do("tap Cancel", "tap getstarted_button");

            var screen = phone.Do("link " + link);
            Assert.Contains("Already Logged In", screen);
            Assert.Contains("You're already logged in. Do you want to log out of the current account?", screen);
            screen = phone.Do("tap Cancel");
            Assert.DoesNotContain("dialog:", screen);
            Assert.Contains("activity: SocialList", screen);
            // After Cancel the first link stays unused.
            Assert.Null(phone.Backend.Data.LoginLinks.First().UsedUtc);

            phone.Do("link " + link);
            // Log Out ends the current session and signs in with the pending link, which spends
            // it.
            screen = phone.Do("tap Log Out");
            Assert.Contains("activity: Getstarted", screen);
            Assert.NotNull(phone.Backend.Data.LoginLinks.First().UsedUtc);
        }

        [Fact]
        public async Task A_links_example_signin_link_opens_AuthenticateIDToken()
        {
            await using var phone = await LinkPartnerPhone();
            // A sign-in link on that host opens `AuthenticateIDToken` instead of signing in
            // directly.
            Assert.Contains("activity: AuthenticateIDToken", phone.Do("link http://links.example/signin/abc"));
        }
    }
}
