/*
 * Feeds push messages to the simulated phone with the push command. Its key=value fields become
 * the notification's title, body, badge, images and tap target, and an empty value means none. The
 * notifications are read back from the screen dump and opened with notification N, numbered in
 * order of arrival. The backend's device records show how a refreshed token is tied to the
 * signed-in user.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    public class PushTests
    {
        /// <summary>
        /// Base of the image URLs that the pushes refer to.
        /// </summary>
        const string Cdn = "https://cdn.zenvoro.example/push/";

        [Fact]
        public async Task Push_shows_a_notification_text_only_or_with_its_images()
        {
            await using var phone = await Phone.Start();
            var screen = phone.Do("allow", "push title=\"Hello there\" body=News badge=3 icon= img_url= navigate_to=",
                $"push title=Pic body=Look badge=1 icon={Cdn}icon.png img_url={Cdn}picture.png navigate_to=");
            // A push without images shows only text and badge, on the urgent channel.
            Assert.Contains("notification 1: Hello there | News | badge 3 | channel com.melrinex.zenvoro.urgent", screen);
            Assert.Contains("notification 2: Pic | Look | badge 1 | icon | picture | channel", screen);
            // Two pushes yield exactly two notifications.
            Assert.DoesNotContain("notification 3", screen);
        }

        [Fact]
        public async Task Tapping_a_push_opens_its_tool_when_signed_in()
        {
            await using var phone = await Phone.Start();
            MenuTests.Home(phone);
            // The older of two notifications opens its own target.
            var screen = phone.Do("push title=T body=B badge=1 icon= img_url= navigate_to=competitiontracker",
                "push title=U body=B badge=1 icon= img_url= navigate_to=https://offers.example/spring", "notification 1");
            Assert.Contains("activity: NavTabWebviewActivity", screen);
            Assert.Contains("/radar/competitiontracker", screen);
        }

        [Fact]
        public async Task Tapping_a_push_link_opens_the_browser_and_signed_out_the_sign_in()
        {
            await using var phone = await Phone.Start();
            // When tapped while signed out, the notification leads to Login instead of its target.
            var signedOut = phone.Do("allow", "push title=T body=B badge=1 icon= img_url= navigate_to=competitiontracker", "notification 1");
            Assert.Contains("activity: Login", signedOut);
            MenuTests.Home(phone);
            var screen = phone.Do("push title=T body=B badge=1 icon= img_url= navigate_to=https://offers.example/spring", "notification 1");
            Assert.Contains("VIEW dat=https://offers.example/spring } in the browser", screen);
        }

        [Fact]
        public async Task Refreshed_token_is_registered_with_the_user_at_sign_in()
        {
            await using var phone = await Phone.Start();
            phone.Do("token abc");
            // A token alone creates no registration until someone signs in.
            Assert.Empty(phone.Backend.Data.DeviceRegistrations);
            MenuTests.Home(phone);
            var reg = phone.Backend.Data.DeviceTokens["abc"];
            var ana = phone.Backend.Data.Accounts.First(a => a.Email == "ana@zenvoro.example");
            Assert.Equal(ana.UserID.ToString(), reg.LoggedInUserID);
            // The token is bound to the user and to the account's first project.
            Assert.Equal(ana.Projects[0].ToString(), reg.LoggedInProjectID);
        }
    }
}
