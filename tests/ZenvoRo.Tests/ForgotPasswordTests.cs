/*
 * Drives the forgot-password screens of both app variants and checks two things: the screen text
 * that `Phone.Do` returns and the mails that the backend records. `AtReset` starts a phone,
 * performs the first `allow` step, then reaches the reset screen by the route each mode uses.
 * `Send` types an email into `emailedit` and taps `btn_reset` after any steps passed in `before`.
 * Every test owns its phone and disposes it with `await using`, so backend data never carries over
 * between tests.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    /// <summary>Forgot password: the classic Forgetpassword and the generic ForgetpasswordV2 with its partner choice.</summary>
    public class ForgotPasswordTests
    {
        /// <summary>
        /// Generic mode opens the reset screen from `button_Forget` and classic online mode from
        /// `buttonforget`. Classic offline mode starts `Forgetpassword` directly with
        /// `INTENT_DATA_KEY=true`. Each route must end on the matching activity, or the helper
        /// fails before the test body runs.
        /// </summary>
        static async Task<Phone> AtReset(bool generic = false, bool online = true)
        {
            var phone = await Phone.Start(online, generic);
            var screen = phone.Do("allow", generic ? "tap button_Forget" : online ? "tap buttonforget" : "start Forgetpassword INTENT_DATA_KEY=true");
            Assert.Contains(generic ? "activity: ForgetpasswordV2" : "activity: Forgetpassword", screen);
            return phone;
        }

        /// <summary>
        /// The `before` steps run first, for example `tap OK` to close the previous dialog, so one
        /// phone can try several emails in a row.
        /// </summary>
        static string Send(Phone phone, string email, params string[] before) =>
            phone.Do([.. before, "type emailedit " + email, "tap btn_reset"]);

        [Fact]
        public async Task Classic_known_email_gets_the_success_panel_naming_it()
        {
            await using var phone = await AtReset();
            var screen = Send(phone, "ana@zenvoro.example");
            Assert.Contains("#btnReset \"Thanks!\"", screen);
            Assert.Contains("We've sent a reset link to ana@zenvoro.example.", screen);
            // `Single` also proves exactly one mail was sent for one tap.
            Assert.Equal("ana@zenvoro.example", phone.Backend.Data.Mails.Single().To);
            // The success panel's `btn_login` leads back to sign-in.
            Assert.Contains("activity: Login", phone.Do("tap btn_login"));
        }

        [Fact]
        public async Task Classic_checks_the_email_and_names_an_unknown_one()
        {
            await using var phone = await AtReset();
            // An empty field is refused before any email is typed; the `tap OK` in the next sends
            // closes this dialog.
            Assert.Contains("Please enter your email address", phone.Do("tap btn_reset"));
            Assert.Contains("Please enter a valid email address", Send(phone, "ana@", "tap OK"));
            Assert.Contains("Please check your email address. You must have a ZenvoRo account to sign in.", Send(phone, "nobody@nowhere.example", "tap OK"));
            // None of the three refused attempts may reach the mail backend.
            Assert.Empty(phone.Backend.Data.Mails);
        }

        [Fact]
        public async Task Classic_offline_shows_the_network_alert()
        {
            await using var phone = await AtReset(online: false);
            var screen = Send(phone, "ana@zenvoro.example");
            Assert.Contains("Network Error!", screen);
            // Offline, the network alert carries its own cancel button.
            Assert.Contains("#btn_cancel \"Cancel\"", screen);
        }

        [Fact]
        public async Task Cancel_and_back_return_to_sign_in()
        {
            await using var phone = await AtReset();
            Assert.Contains("activity: Login", phone.Do("tap btn_cancel"));
            // Back from a second visit to the reset screen returns to sign-in, just like
            // `btn_cancel`.
            Assert.Contains("activity: Login", phone.Do("tap buttonforget", "back"));
        }

        [Fact]
        public async Task Generic_email_in_two_partners_asks_which_and_resets_there()
        {
            await using var phone = await AtReset(generic: true);
            var screen = phone.Do("type namepassword multi@partners.example", "tap button_Reset");
            Assert.Contains("activity: PartnerListPage", screen);
            // Row 1 is the second partner in the list; the mail's subject and link must belong to
            // that partner, not to the default one.
            screen = phone.Do("item rec_partnerlist 1");
            Assert.Contains("We've sent a reset link to multi@partners.example", screen);
            var mail = phone.Backend.Data.Mails.Single();
            Assert.Equal("Reset your Bluefin Media password", mail.Subject);
            Assert.StartsWith("https://dashboard.bluefin.example/", mail.Link);
        }

        [Fact]
        public async Task Generic_one_partner_resets_at_once_and_none_shows_its_message()
        {
            await using var phone = await AtReset(generic: true);
            // An email unknown to every partner shows the account message without opening the
            // partner list.
            var screen = phone.Do("type namepassword nobody@nowhere.example", "tap button_Reset");
            Assert.Contains("Please check your email address. You must have a ZenvoRo account to sign in.", screen);
            // An email of exactly one partner skips the list and resets at once.
            screen = phone.Do("tap OK", "type namepassword solo@zenvoro.example", "tap button_Reset");
            Assert.Contains("We've sent a reset link to solo@zenvoro.example", screen);
            Assert.Equal("solo@zenvoro.example", phone.Backend.Data.Mails.Single().To);
        }
    }
}
