/*
 * Covers the generic variant's sign-in, where the email is first looked up across partners, and
 * the partner the app keeps afterwards. `AtLoginV2` starts in generic mode and must land on
 * `LoginV2` after `allow`. `SignIn` types the email and password and taps `button_Login` after any
 * `before` steps. Results are read from screen dumps and from `phone.Run("log")`, whose entries
 * carry the signed-in email, `ClientID` and app name.
 */
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    /// <summary>The generic app's sign-in by partner lookup (LoginV2, PartnerListPage) and the saved partner.</summary>
    public class GenericSignInTests
    {
        /// <summary>
        /// Tint colour of the second partner's theme; seeing it, or not seeing it, on a screen
        /// shows whether that partner's identity is applied.
        /// </summary>
        const string Bluefin = "#FF00897B";

        static async Task<Phone> AtLoginV2()
        {
            var phone = await Phone.Start(generic: true);
            Assert.Contains("activity: LoginV2", phone.Do("allow"));
            return phone;
        }

        /// <summary>
        /// The `before` steps let one phone retry, for example `tap OK` to close the previous error
        /// dialog.
        /// </summary>
        static string SignIn(Phone phone, string email, string password, params string[] before) =>
            phone.Do([.. before, "type edtemailaddress " + email, "type edtpassword " + password, "tap button_Login"]);

        [Fact]
        public async Task An_email_of_one_partner_signs_in_straight_to_Getstarted()
        {
            await using var phone = await AtLoginV2();
            Assert.Contains("activity: Getstarted", SignIn(phone, "solo@zenvoro.example", "Secret123"));
            // `ClientID` 1001 is the default partner, reached without any list.
            Assert.Contains("user_log_in {email=solo@zenvoro.example, ClientID=1001", phone.Run("log"));
        }

        [Fact]
        public async Task An_email_of_two_partners_lists_both_and_signs_in_to_the_chosen_one()
        {
            await using var phone = await AtLoginV2();
            var list = SignIn(phone, "multi@partners.example", "Secret123");
            Assert.Contains("activity: PartnerListPage", list);
            // The list rows show each partner's favicon and name.
            Assert.Contains("src=https://cdn.zenvoro.example/img/favicon.png", list);
            Assert.Contains("#txtvw_partner_name \"Bluefin Media\"", list);
            // Row 1 is the second partner; its `ClientID` and name then appear in the sign-in log
            // entry.
            Assert.Contains("activity: Getstarted", phone.Do("item rec_partnerlist 1"));
            Assert.Contains("user_log_in {email=multi@partners.example, ClientID=1003, AppName=Bluefin Media}", phone.Run("log"));
        }

        [Fact]
        public async Task The_saved_partner_comes_back_after_restart()
        {
            await using var phone = await AtLoginV2();
            SignIn(phone, "multi@partners.example", "Secret123");
            phone.Do("item rec_partnerlist 1");
            phone.Run("log");
            // After `restart` the chosen partner's tint, log identity and logo must all come back.
            Assert.Contains("tint " + Bluefin, phone.Do("restart"));
            Assert.Contains("ClientID=1003, AppName=Bluefin Media", phone.Run("log"));
            Assert.Contains("#logo src=https://cdn.bluefin.example/img/logo.png", phone.Do("start HomeV2"));
        }

        [Fact]
        public async Task A_wrong_password_on_the_list_returns_to_the_default_identity()
        {
            await using var phone = await AtLoginV2();
            // A wrong password still shows the list. The failure appears only after a partner is
            // chosen.
            SignIn(phone, "multi@partners.example", "bad");
            var screen = phone.Do("item rec_partnerlist 1");
            Assert.Contains("This isn't the right email and password combination. Please try again.", screen);
            screen = phone.Do("tap OK", "back", "tap button_Forget");
            Assert.Contains("activity: ForgetpasswordV2", screen);
            // Once the failed attempt is dismissed, the reset screen no longer has the partner
            // tint, so the identity has returned to the default.
            Assert.DoesNotContain(Bluefin, screen);
        }

        [Fact]
        public async Task Checks_before_and_after_the_lookup()
        {
            await using var phone = await AtLoginV2();
            Assert.Contains("Please enter your email address and password.", SignIn(phone, "solo@zenvoro.example", ""));
            Assert.Contains("Please enter a valid email address.", SignIn(phone, "solo@zenvoro", "x", "tap OK"));
            Assert.Contains("Please check your email address and password.", SignIn(phone, "nobody@nowhere.example", "x", "tap OK"));
            // Changing the backend's `ApiKey` makes the lookup itself fail, which gives the
            // generic error rather than a credentials message.
            phone.Backend.Data.ApiKey = "other";
            Assert.Contains("Something went wrong try again", SignIn(phone, "solo@zenvoro.example", "x", "tap OK"));
        }

        [Fact]
        public async Task The_fourth_wrong_password_opens_the_reset_screen()
        {
            await using var phone = await AtLoginV2();
            for (int i = 0; i < 3; i++)
                Assert.Contains("Please check your email address and password.", SignIn(phone, "solo@zenvoro.example", "bad", i > 0 ? "tap OK" : "wait"));
            // The fourth failure in a row opens the reset screen instead of another dialog.
            var screen = SignIn(phone, "solo@zenvoro.example", "bad", "tap OK");
            Assert.Contains("activity: ForgetpasswordV2", screen);
            Assert.Contains("Having trouble signing in?", screen);
        }

        [Fact]
        public async Task Remember_me_keeps_the_email_for_the_next_start()
        {
            await using var phone = await AtLoginV2();
            phone.Do("tap imgcheckbox");
            // Even a failed sign-in stores the email once remember me is ticked.
            SignIn(phone, "solo@zenvoro.example", "bad");
            Assert.Contains("#edtemailaddress \"solo@zenvoro.example\"", phone.Do("restart"));
        }
    }
}
