/*
 * Checks the home screen of both variants after signing in and picking a business on Get Started.
 * It covers the tiles each project shows, the screens or intents that the tiles open, and the
 * request flow for locked tiles. Tests either change the backend's projects before `Home` runs, or
 * change accounts between steps, to reach the edge cases. Row and item numbers refer to positions
 * in the rendered lists.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    /// <summary>
    /// Tiles appear as cards on classic `Home` and as `recyclerView` rows on generic `HomeV2`;
    /// `main_list` is the classic list.
    /// </summary>
    public class HomeTests
    {
        // Signs in as Ana, goes through Get Started and picks business `row` (0 = Ana's Bakery, live; 1 = Ana's Catering, not live).
        static string Home(Phone phone, int row = 0) =>
            phone.SignIn("ana@zenvoro.example", "Secret123", "tap getstarted_button", "item biz_listView " + row);

        [Fact]
        public async Task Classic_home_shows_the_tiles_as_cards()
        {
            await using var phone = await Phone.Start();
            var home = Home(phone);
            Assert.Contains("activity: Home", home);
            Assert.Contains("#header \"ZenvoRo\"", home);
            Assert.Contains("#tileimg src=https://cdn.zenvoro.example/tiles/reviews.png", home);
            Assert.Contains("#count_text \"Get 5 Star Reviews\"", home);
            Assert.Contains("#count_text \"Order Supplies\"", home);
            // Splitting the dump into lines checks that exactly one line names `#ManagePlus`, so
            // the tile is not repeated.
            Assert.Single(home.Split('\n'), l => l.Contains("#ManagePlus"));
        }

        [Fact]
        public async Task A_tile_of_an_unknown_plan_type_without_a_host_leaves_the_others_shown()
        {
            await using var phone = await Phone.Start();
            // Adds a tab whose plan type id 999 the app has no host for, before sign-in, so that
            // `Home` has to render it alongside the known tiles.
            phone.Backend.Data.Projects.First(p => p.Name == "Ana's Bakery").NavTabs
                .Add(new System.Text.Json.Nodes.JsonObject { ["NavTabID"] = "7ab00000-0000-4000-8000-000000000e03", ["SeqNo"] = 12, ["PlanTypeID"] = 999, ["TabName"] = "New Tool" });
            var home = Home(phone);
            Assert.Contains("#count_text \"Get 5 Star Reviews\"", home);
            Assert.Contains("#count_text \"Order Supplies\"", home);
        }

        [Fact]
        public async Task Generic_home_shows_the_tiles_as_rows_with_icons_and_logo()
        {
            await using var phone = await Phone.Start(generic: true);
            var home = Home(phone);
            Assert.Contains("activity: HomeV2", home);
            Assert.Contains("#logo src=https://cdn.zenvoro.example/img/logo.png", home);
            // Generic rows take their icon from a bundled drawable rather than from the tile image
            // URL.
            Assert.Contains("#addonimg src=@drawable/reviewsimg", home);
            Assert.Contains("#tvaddonname \"Competition Tracker\"", home);
            Assert.Contains("#updateImg", home);
        }

        [Fact]
        public async Task Tiles_open_their_tool_the_social_list_or_the_browser()
        {
            await using var phone = await Phone.Start();
            Home(phone);
            // Item 0 opens the in-app web view, whose page URL carries the project id.
            var tool = phone.Do("item main_list 0");
            Assert.Contains("activity: NavTabWebviewActivity", tool);
            Assert.Contains("#webTitle \"Get 5 Star Reviews\"", tool);
            Assert.Contains("page=https://create.zenvoro.example/dcc/mobile/project/9a000000-0000-4000-8000-000000000001/reviews/testimonialcollector", tool);
            Assert.Contains("activity: Home", phone.Do("tap queAnsBack"));
            // Item 3 opens the social list with the `GetAccess=social` extra instead of a web
            // view.
            Assert.Contains("extras={GetAccess=social}", phone.Do("item main_list 3"));
            // Going back to `Home` first keeps item 8 on the same list.
            phone.Do("back");
            // Item 8 leaves the app through a VIEW intent for its link.
            Assert.Contains("opened outside the app: Intent { act=android.intent.action.VIEW dat=https://supplies.example/order }", phone.Do("item main_list 8"));
        }

        [Fact]
        public async Task Generic_row_opens_its_tool()
        {
            await using var phone = await Phone.Start(generic: true);
            Home(phone);
            var tool = phone.Do("item recyclerView 1");
            Assert.Contains("#webTitle \"Competition Tracker\"", tool);
            Assert.Contains("/radar/competitiontracker", tool);
        }

        [Fact]
        public async Task Locked_tile_request_reaches_the_backend_and_home_thanks()
        {
            await using var phone = await Phone.Start();
            Home(phone);
            // Item 2 is a locked tile; it opens a popup instead of a tool.
            var popup = phone.Do("item main_list 2");
            Assert.Contains("#lockedTitle \"Reputation Manager\"", popup);
            Assert.Contains("#lockedMessage \"To add this to your subscription, call +1 555 0100 or email support@zenvoro.example\"", popup);
            var home = phone.Do("tap addToSubscription");
            Assert.Contains("activity: Home", home);
            Assert.Contains("Your request(s) have been submitted.", home);
            var request = Assert.Single(phone.Backend.Data.SubscriptionRequests);
            // The request records the plan type id as a string together with the add-on name shown
            // in the popup.
            Assert.Equal(("245", "Reputation Manager"), (request.PlanTypeID, request.AddonName));
        }

        [Fact]
        public async Task Generic_locked_row_asks_for_its_own_tool_when_a_tile_is_dropped()
        {
            await using var phone = await Phone.Start(generic: true);
            // Setting this tab's `SeqNo` to 0 reorders the tabs before sign-in. The popup on row 2
            // must still name Reputation Manager with plan id 245.
            phone.Backend.Data.Projects.First(p => p.Name == "Ana's Bakery").NavTabs
                .First(t => (string)t["NavTabID"] == "7ab00000-0000-4000-8000-000000000303")["SeqNo"] = 0;
            Home(phone);
            var popup = phone.Do("item recyclerView 2");
            Assert.Contains("#lockedTitle \"Reputation Manager\"", popup);
            Assert.Contains("planId=245", popup);
        }

        [Fact]
        public async Task Refused_request_keeps_the_popup_and_says_try_again()
        {
            await using var phone = await Phone.Start();
            Home(phone);
            phone.Do("item main_list 2");
            // Clearing the account's projects after the popup is open makes the backend refuse the
            // request.
            phone.Backend.Data.Accounts.First(a => a.Email == "ana@zenvoro.example").Projects.Clear();
            var screen = phone.Do("tap addToSubscription");
            Assert.Contains("activity: TileLockedPopup", screen);
            Assert.Contains("Something went wrong", screen);
            Assert.Empty(phone.Backend.Data.SubscriptionRequests);
        }

        [Fact]
        public async Task Scroll_button_jumps_to_the_last_tile_and_hides()
        {
            await using var phone = await Phone.Start();
            Assert.Contains("#scrollButton", Home(phone));
            var end = phone.Do("tap scrollButton");
            // Item 8 is the last tile, so the button scrolls there and then disappears.
            Assert.Contains("#main_list (scrolled to item 8)", end);
            Assert.DoesNotContain("#scrollButton", end);
        }

        [Fact]
        public async Task Project_not_live_shows_the_no_tile_overlay()
        {
            await using var phone = await Phone.Start();
            // Row 1 is the business that is not live.
            var home = Home(phone, row: 1);
            Assert.Contains("#notileContent \"This tool isn't included in your subscription yet. To add it, call +1 555 0100 or email support@zenvoro.example\"", home);
            Assert.Contains("#editBizSelection \"Manage Projects\"", home);
            // The menu button is disabled and no tile cards are drawn; the overlay takes their
            // place.
            Assert.Contains("#menuButton (disabled)", home);
            Assert.DoesNotContain("#card_view", home);
        }

        [Fact]
        public async Task Project_without_tiles_shows_the_admin_message()
        {
            await using var phone = await Phone.Start();
            // With no tabs at all, the admin message is shown instead of tiles.
            phone.Backend.Data.Projects.First(p => p.Name == "Ana's Bakery").NavTabs.Clear();
            Assert.Contains("Your admin hasn’t given you access", Home(phone));
        }
    }
}
