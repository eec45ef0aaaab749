/*
 * Exercises the classic variant's password sign-in on `Login`. It covers the checks made before
 * any request, the wrong-password count, the remember-me check and the screens that sign-in opens.
 * `AtLogin` starts a phone that must reach `Login` after `allow`. `SignIn` fills the username and
 * password fields and taps `buttonlogin` after any `before` steps. Some tests edit backend
 * accounts first, for example a password, to shape what the server answers.
 */
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    /// <summary>The classic app's password sign-in (Login), its checks, remember me and the screens it opens.</summary>
    public class LoginTests
    {
        static async Task<Phone> AtLogin()
        {
            var phone = await Phone.Start();
            Assert.Contains("activity: Login", phone.Do("allow"));
            return phone;
        }

        static string SignIn(Phone phone, string email, string password, params string[] before) =>
            phone.Do([.. before, "type txt_username " + email, "type txt_password " + password, "tap buttonlogin"]);

        [Fact]
        public async Task Right_password_opens_Getstarted_with_the_social_count_and_registers_the_push_token()
        {
            await using var phone = await AtLogin();
            // `token tok-login` sets the push token before sign-in, so the backend can file that
            // token under the signed-in user.
            var screen = SignIn(phone, "ana@zenvoro.example", "Secret123", "token tok-login");
            Assert.Contains("activity: Getstarted", screen);
            Assert.Contains("IsSocialConnected=2", screen);
            var ana = phone.Backend.Data.AccountOf(1001, "ana@zenvoro.example");
            // The user id is compared ignoring case, since the backend entry and
            // `UserID.ToString()` may differ only in letter case.
            Assert.Equal(ana.UserID.ToString(), phone.Backend.Data.DeviceTokens["tok-login"].LoggedInUserID, ignoreCase: true);
        }

        [Fact]
        public async Task A_password_with_an_ampersand_and_an_equals_sign_signs_in()
        {
            await using var phone = await AtLogin();
            // `&` and `=` have meaning in URL-encoded forms; signing in proves the password
            // arrives intact.
            phone.Backend.Data.AccountOf(1001, "solo@zenvoro.example").Password = "Salt&Pepper=1";
            Assert.Contains("activity: Getstarted", SignIn(phone, "solo@zenvoro.example", "Salt&Pepper=1"));
        }

        [Fact]
        public async Task A_stored_session_skips_sign_in_after_restart()
        {
            await using var phone = await AtLogin();
            SignIn(phone, "solo@zenvoro.example", "Secret123");
            var screen = phone.Do("restart");
            Assert.DoesNotContain("activity: Login", screen);
            // With a stored session, a restart goes past both the sign-in screen and
            // `MainActivity`.
            Assert.DoesNotContain("activity: MainActivity", screen);
        }

        [Fact]
        public async Task Remember_me_fills_the_email_after_sign_out_and_after_a_fresh_start()
        {
            await using var phone = await AtLogin();
            // Tapping `textView3` ticks remember me before this sign-in.
            SignIn(phone, "ana@zenvoro.example", "Secret123", "tap textView3");
            // Signing out through the home menu returns to `Login`, with the remembered email
            // already in the field.
            Assert.Contains("#txt_username \"ana@zenvoro.example\"", phone.Do("start Home", "tap menuButton", "tap signout"));
            Assert.Contains("#txt_username \"ana@zenvoro.example\"", phone.Do("restart"));
            // The check is on again: signing in without touching it keeps the email remembered.
            SignIn(phone, "ana@zenvoro.example", "Secret123");
            Assert.Contains("#txt_username \"ana@zenvoro.example\"", phone.Do("start Home", "tap menuButton", "tap signout"));
        }

        [Fact]
        public async Task Without_remember_me_the_email_is_not_kept()
        {
            await using var phone = await AtLogin();
            SignIn(phone, "ana@zenvoro.example", "Secret123");
            // Seeing the hint means the field is empty.
            Assert.Contains("#txt_username hint=\"Email\"", phone.Do("start Home", "tap menuButton", "tap signout"));
        }

        [Fact]
        public async Task Empty_fields_and_an_invalid_email_are_refused_before_any_request()
        {
            await using var phone = await AtLogin();
            // The username alone is refused, because the password is still empty.
            Assert.Contains("Please add your email address and password.", phone.Do("type txt_username ana@zenvoro.example", "tap buttonlogin"));
            Assert.Contains("Please enter a valid email address", SignIn(phone, "ana@bad", "Secret123", "tap OK"));
            Assert.Contains("activity: Login", phone.Do("tap OK"));
        }

        [Fact]
        public async Task Wrong_password_is_cleared_with_a_message_and_the_fourth_opens_forgot_password()
        {
            await using var phone = await AtLogin();
            for (int i = 0; i < 3; i++)
            {
                // The empty collection means the first attempt has no dialog to close.
                var screen = SignIn(phone, "ana@zenvoro.example", "Wrong" + i, i > 0 ? ["tap OK"] : []);
                Assert.Contains("Please check your email address and password", screen);
                // Each wrong attempt clears the password field back to its hint.
                Assert.Contains("#txt_password hint=\"Password\"", screen);
            }
            var forgot = SignIn(phone, "ana@zenvoro.example", "Wrong3", "tap OK");
            Assert.Contains("activity: Forgetpassword", forgot);
            // When forgot password is opened by repeated failures it carries
            // `INTENT_DATA_KEY=False`; when the user taps the link it carries `True`.
            Assert.Contains("INTENT_DATA_KEY=False", forgot);
        }

        [Fact]
        public async Task Forgot_password_and_create_an_account_open_their_screens_over_login()
        {
            await using var phone = await AtLogin();
            var forgot = phone.Do("tap buttonforget");
            // The stack line shows forgot password opened on top of `Login` rather than replacing
            // it; `back` then returns to `Login`.
            Assert.Contains("stack: Login > Forgetpassword", forgot);
            Assert.Contains("INTENT_DATA_KEY=True", forgot);
            var signUp = phone.Do("back", "tap buttonsignup");
            Assert.Contains("stack: Login > SignUp", signUp);
            Assert.Contains("INTENT_DATA_KEY=True", signUp);
        }
    }
}
