using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    /// <summary>The web tools: Help's knowledge base and GetAccess (competition tracker, reputation manager, get-access screens).</summary>
    public class WebToolsTests
    {
        /// <summary>
        /// Beginning of every radar page URL for the default project; the dump follows it with a
        /// tool name and that page's cookies.
        /// </summary>
        const string Tracker = "page=https://create.zenvoro.example/dcc/mobile/project/9a000000-0000-4000-8000-000000000001/radar/";

        /// <summary>
        /// Signs in and stops at the welcome step, so the web screens are started directly on top
        /// of it.
        /// </summary>
        static async Task<Phone> SignedIn(string email = "ana@zenvoro.example")
        {
            var phone = await Phone.Start();
            Assert.Contains("activity: Getstarted", phone.SignIn(email));
            return phone;
        }

        [Fact]
        public async Task Help_loads_the_knowledge_base_hands_new_windows_to_the_browser_and_capture_goes_back()
        {
            await using var phone = await SignedIn();
            Assert.Contains("WebView #webview page=https://helpdesk.example/portal/en/kb/knowledge-base", phone.Do("start Help"));
            // The web new command stands for the page opening a new window, which is handed to the
            // browser as a VIEW intent.
            var screen = phone.Do("web new https://helpdesk.example/portal/en/kb/article");
            Assert.Contains("opened outside the app: Intent { act=android.intent.action.VIEW dat=https://helpdesk.example/portal/en/kb/article }", screen);
            Assert.Contains("in front: the browser", screen);
            Assert.Contains("activity: Getstarted", phone.Do("back", "web inapp://capture"));
        }

        [Fact]
        public async Task Help_offline_shows_the_network_alert_and_loads_nothing()
        {
            await using var phone = await Phone.Start(online: false);
            var screen = phone.Do("allow", "start Help");
            Assert.Contains("activity: Help", screen);
            Assert.Contains("Network Error!", screen);
            // When offline, Help shows the alert and loads no page.
            Assert.DoesNotContain("page=", screen);
        }

        [Fact]
        public async Task Competition_tracker_sets_the_session_cookies_reloads_and_returns_from_social_connect()
        {
            await using var phone = await SignedIn();
            var screen = phone.Do("start GetAccess GetAccess=competition");
            Assert.Contains("#webTitle \"Competition Tracker\"", screen);
            Assert.Contains(Tracker + "competitiontracker cookies:", screen);
            // The backend's account for partner client 1001 supplies the user ID that the cookie
            // must carry.
            var ana = phone.Backend.Data.AccountOf(1001, "ana@zenvoro.example");
            Assert.Contains("_user=" + ana.UserID + " (.zenvoro.example)", screen);
            // The token cookie is taken from the dump and must be accepted as basic credentials
            // for that user.
            var token = Regex.Match(screen, @"_token=(\S+) \(\.zenvoro\.example\)").Groups[1].Value;
            Assert.Equal(ana, phone.Backend.Data.CheckBasicAuth("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(ana.UserID + ":" + token))));

            // Refresh reloads the same page, which raises its load count to 2.
            Assert.Contains("competitiontracker loads=2", phone.Do("tap viewRefresh"));
            screen = phone.Do("web inapp://socialconnect");
            Assert.Contains("activity: SocialList", screen);
            Assert.Contains("extras={GetAccess=SocialWebPage}", screen);
            // Done on that list returns to the tracker and reloads it once more.
            Assert.Contains("competitiontracker loads=3", phone.Do("tap doneButton"));
            Assert.Contains("activity: Getstarted", phone.Do("web inapp://capture"));
        }

        [Fact]
        public async Task Reputation_manager_loads_when_the_project_has_social_settings()
        {
            await using var phone = await SignedIn();
            var screen = phone.Do("start GetAccess GetAccess=reputation");
            Assert.Contains("#webTitle \"Reputation Manager\"", screen);
            Assert.Contains(Tracker + "reputationmanager cookies: _token=", screen);
        }

        [Fact]
        public async Task Reputation_without_social_settings_shows_get_access_whose_button_opens_SocialList()
        {
            // This account has no social settings, so the reputation tool shows its get-access
            // screen instead of a WebView.
            await using var phone = await SignedIn("solo@zenvoro.example");
            var screen = phone.Do("start GetAccess GetAccess=reputation");
            Assert.Contains("#reputationPoints", screen);
            Assert.Contains("\"You must connect your social accounts before using this tool.\"", screen);
            Assert.DoesNotContain("WebView", screen);
            Assert.Contains("activity: SocialList", phone.Do("tap getAccessSocial"));
        }

        [Fact]
        public async Task Other_get_access_screens_show_their_section_and_go_back()
        {
            await using var phone = await SignedIn();
            // The testimonial value shows only its own section, with no button to the social list.
            var screen = phone.Do("start GetAccess GetAccess=testimonial");
            Assert.Contains("#testimonialLayout", screen);
            Assert.DoesNotContain("#competitionLayout", screen);
            Assert.DoesNotContain("#getAccessSocial", screen);
            Assert.Contains("Connect your social accounts to continue.", screen);
            Assert.Contains("activity: Getstarted", phone.Do("tap getAccessSoc"));

            // Any other value falls back to the competition section.
            screen = phone.Do("start GetAccess GetAccess=other");
            Assert.Contains("#competitionLayout", screen);
            Assert.DoesNotContain("#testimonialLayout", screen);
            Assert.Contains("activity: Getstarted", phone.Do("tap queAnsBack"));
        }
    }
}
