/*
 * Covers the steps between sign-in and Home: the Getstarted welcome, the first-run business picker
 * (Bizoption) and later switches made from Home. Tests sign in through SignedIn, tap through with
 * Do and compare the returned screen dump. Some tests first reorder or edit the backend's accounts
 * to see how the app reacts. Several assertions match multi-line fragments of the dump, so they
 * depend on its indentation and on the order of a row's children.
 */
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    /// <summary>Onboarding after sign-in (Getstarted) and choosing or switching the business (Bizoption).</summary>
    public class OnboardingTests
    {
        /// <summary>
        /// Starts a phone and signs in without a start command, then requires the welcome step. The
        /// caller owns the returned phone and disposes it with await using.
        /// </summary>
        static async Task<Phone> SignedIn(string email)
        {
            var phone = await Phone.Start();
            Assert.Contains("activity: Getstarted", phone.SignIn(email));
            return phone;
        }

        [Fact]
        public async Task Getstarted_welcomes_to_the_partners_app_and_goes_home_when_accounts_are_connected()
        {
            await using var phone = await Phone.Start(generic: true);
            // The generic app is signed in by hand through its own login fields instead of through
            // SignIn.
            var screen = phone.Do("allow", "type edtemailaddress bea@bluefin.example", "type edtpassword Secret123", "tap button_Login");
            Assert.Contains("#getstarted_title \"Welcome to the Bluefin Media app!\"", screen);
            Assert.Contains("#getstarted_button \"Let's Begin\"", screen);
            // This account already has connected accounts, so Let's Begin skips the picker and
            // lands on HomeV2.
            Assert.Contains("activity: HomeV2", phone.Do("tap getstarted_button"));
        }

        [Fact]
        public async Task First_run_lists_the_projects_and_the_chosen_one_opens_home()
        {
            await using var phone = await SignedIn("ana@zenvoro.example");
            // Carriage returns are removed so the expected fragments, written with \n, match
            // whatever line endings the dump uses.
            var list = phone.Do("tap getstarted_button").Replace("\r", "");
            // GetStarted=True marks the first-run picker, which has no back arrow and no
            // highlighted row.
            Assert.Contains("extras={GetStarted=True}", list);
            Assert.DoesNotContain("#backArrow", list);
            Assert.DoesNotContain("gradient", list);
            // Only the active project's live icon is tinted, and the single match below proves the
            // canceled project's icon is not.
            Assert.Contains("\"Ana's Bakery\"\n      TextView #project_plan \"Subscription status : Active\"\n      TextView #live_icon tint #FF17CD7C", list);
            Assert.Contains("\"Ana's Catering\"\n      TextView #project_plan \"Subscription status : Canceled\"", list);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(list, "live_icon tint"));
            // Row 0 is the first project, and its Home shows the Competition Tracker tile.
            var home = phone.Do("item biz_listView 0");
            Assert.Contains("activity: Home", home);
            Assert.Contains("Competition Tracker", home);
        }

        [Fact]
        public async Task Back_on_the_first_run_picker_leaves_the_app()
        {
            await using var phone = await SignedIn("ana@zenvoro.example");
            // Nothing lies beneath the first-run picker, so back exits to the launcher.
            Assert.Contains("activity: (none: home screen)", phone.Do("tap getstarted_button", "back"));
        }

        [Fact]
        public async Task Switching_business_highlights_the_current_one_and_home_shows_the_others_tiles()
        {
            await using var phone = await SignedIn("ana@zenvoro.example");
            // Choosing row 1 makes the second project current. Its Home lacks that tile, which the
            // final check uses to tell the two projects apart.
            Assert.DoesNotContain("Competition Tracker", phone.Do("tap getstarted_button", "item biz_listView 1"));
            var list = phone.Do("tap editBizSelection");
            // When opened from Home, the picker sits on the back stack above Home and shows a back
            // arrow.
            Assert.Contains("stack: Home > Bizoption", list);
            Assert.Contains("#backArrow", list);
            // The current project's row is the one drawn with the gradient.
            Assert.Contains("#gray gradient #FFFFFFFF..#FF1E88E5\n    RelativeLayout #headingnamelayout\n      TextView #project_title \"Ana's Catering\"", list.Replace("\r", ""));
            var home = phone.Do("item biz_listView 0");
            Assert.Contains("activity: Home", home);
            Assert.Contains("Competition Tracker", home);
        }

        [Fact]
        public async Task Switching_after_the_server_reorders_the_businesses_marks_one_as_current_and_only_the_live_one()
        {
            await using var phone = await SignedIn("ana@zenvoro.example");
            phone.Do("tap getstarted_button", "item biz_listView 1");
            // Reversing the account's project list on the backend swaps the rows' positions. The
            // picker must still highlight exactly one row and tint only the active project's icon.
            lock (phone.Backend.Data.Sync) phone.Backend.Data.Accounts.Find(a => a.Email == "ana@zenvoro.example").Projects.Reverse();
            var list = phone.Do("tap editBizSelection").Replace("\r", "");
            Assert.Contains("\"Ana's Catering\"\n      TextView #project_plan \"Subscription status : Canceled\"\n      TextView #live_icon\n", list);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(list, "gradient"));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(list, "live_icon tint"));
        }

        [Fact]
        public async Task A_restart_reopens_the_onboarding_step_that_was_left_open()
        {
            await using var phone = await SignedIn("ana@zenvoro.example");
            // A restart restores the last onboarding screen reached: Getstarted, then Bizoption,
            // then Home once a project is chosen.
            Assert.Contains("activity: Getstarted", phone.Do("restart"));
            phone.Do("tap getstarted_button");
            Assert.Contains("activity: Bizoption", phone.Do("restart"));
            Assert.Contains("activity: Home", phone.Do("item biz_listView 0", "restart"));
        }

        [Fact]
        public async Task With_one_project_and_no_connected_account_Getstarted_opens_social_accounts_across_restarts()
        {
            // This account has one project and nothing connected, so Let's Begin goes to the
            // social list in onboarding mode instead of the picker.
            await using var phone = await SignedIn("solo@zenvoro.example");
            Assert.Contains("activity: Getstarted", phone.Do("restart"));
            var social = phone.Do("tap getstarted_button");
            Assert.Contains("extras={GetAccess=fromGetstarted}", social);
            Assert.Contains("#doneButton \"Let's Go\"", social);
            // The restart keeps the onboarding extra, so Done still behaves as the onboarding
            // step.
            social = phone.Do("restart");
            Assert.Contains("activity: SocialList", social);
            Assert.Contains("extras={GetAccess=fromGetstarted}", social);
        }
    }
}
