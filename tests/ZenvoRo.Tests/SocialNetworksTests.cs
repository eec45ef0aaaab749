/*
 * Connects each remaining provider for the account that starts with nothing connected, reusing
 * Open and SignInOnProvider from SocialListTests. Sign-in providers go through the provider page
 * and sometimes a choice list, while Yelp and Foursquare take a typed URL instead. Each test
 * checks the row text on screen and, through Saved, the connection stored on the backend.
 */
using System.Threading.Tasks;
using Xunit;
using static ZenvoRo.Tests.SocialListTests;

namespace ZenvoRo.Tests
{
    /// <summary>Solo's list has nothing connected: 1 Facebook, 2 Instagram, 3 Twitter, 4 LinkedIn, 5 Yelp, 6 Tumblr, 7 Foursquare, 8 Google Reviews.</summary>
    public class SocialNetworksTests
    {
        const string Solo = "solo@zenvoro.example";

        /// <summary>
        /// Matches on type and name across every stored connection, whatever its project, and reads
        /// the list without taking the Sync lock.
        /// </summary>
        static bool Saved(Phone phone, int type, string name) =>
            phone.Backend.Data.SocialAuths.Exists(a => a.SocialMediaTypeID == type && a.Name == name);

        [Fact]
        public async Task Connecting_Twitter_shows_the_screen_name()
        {
            await using var phone = await Phone.Start();
            Open(phone, Solo);
            // Row 3 of this list is Twitter, and sign-in alone saves it with no choice step.
            var screen = await SignInOnProvider(phone, phone.Do("item RViewSocialList 3"));
            Assert.Contains("#CVMail \"anasbakery\"", screen);
            Assert.True(Saved(phone, 1052, "anasbakery"));
            // The screen name is still shown after a reload from the backend.
            Assert.Contains("#CVMail \"anasbakery\"", phone.Do("tap headerrefresh"));
        }

        [Fact]
        public async Task Connecting_LinkedIn_shows_the_members_name()
        {
            await using var phone = await Phone.Start();
            Open(phone, Solo);
            var screen = await SignInOnProvider(phone, phone.Do("item RViewSocialList 4"));
            // The row shows the name without its space, while the stored name keeps the space.
            Assert.Contains("#CVMail \"AnaMoreno\"", screen);
            Assert.True(Saved(phone, 16699, "Ana Moreno"));
        }

        [Fact]
        public async Task Connecting_Tumblr_saves_the_chosen_blog()
        {
            await using var phone = await Phone.Start();
            Open(phone, Solo);
            var screen = await SignInOnProvider(phone, phone.Do("item RViewSocialList 6"));
            Assert.Contains("anasrecipes", screen);
            // Row 1 of the choice list is the blog that the assertions expect to be saved.
            screen = phone.Do("item recyclerView1 1", "tap bt_confirm");
            Assert.Contains("#CVMail \"anasrecipes\"", screen);
            Assert.True(Saved(phone, 16824, "anasrecipes"));
        }

        [Fact]
        public async Task Tumblr_refusing_the_user_info_hides_the_loader_and_asks_to_try_again()
        {
            await using var phone = await Phone.Start();
            Open(phone, Solo);
            // The handler runs for every request the backend logs. Only after the access-token
            // exchange does it drop the Tumblr access grants, under the Sync lock, so the app's
            // following request for user info is refused.
            phone.Backend.RequestHandled += line =>
            {
                if (line.StartsWith("POST www.tumblr.com/oauth/access_token"))
                    lock (phone.Backend.Data.Sync) phone.Backend.Data.Grants.RemoveAll(g => g.Kind == "tumblr-access");
            };
            var screen = await SignInOnProvider(phone, phone.Do("item RViewSocialList 6"));
            // The loader text must be gone by the time the error appears.
            Assert.DoesNotContain("#progress_txt", screen);
            Assert.Contains("Something went wrong", screen);
        }

        [Fact]
        public async Task Connecting_Google_Reviews_saves_the_chosen_location()
        {
            await using var phone = await Phone.Start();
            Open(phone, Solo);
            var screen = await SignInOnProvider(phone, phone.Do("item RViewSocialList 8"));
            Assert.Contains("Ana's Bakery", screen);
            screen = phone.Do("item recyclerView1 0", "tap bt_confirm");
            Assert.Contains("#CVMail \"Ana's Bakery\"", screen);
            Assert.True(Saved(phone, 29154, "Ana's Bakery"));
        }

        [Fact]
        public async Task Yelp_takes_a_page_of_its_own_site_only()
        {
            await using var phone = await Phone.Start();
            Open(phone, Solo);
            // A Foursquare address is rejected in the Yelp form, and the form stays open for a
            // second try.
            var screen = phone.Do("item RViewSocialList 5", "type et_url https://foursquare.com/v/solo", "tap bt_confirm");
            Assert.Contains("Not valid yelp url", screen);
            screen = phone.Do("type et_url https://www.yelp.com/biz/solo-studio", "tap bt_confirm");
            // The last path segment of the accepted URL becomes the name that is shown and saved.
            Assert.Contains("#CVMail \"solo-studio\"", screen);
            Assert.True(Saved(phone, 1053, "solo-studio"));
        }

        [Fact]
        public async Task Connecting_Foursquare_shows_the_page()
        {
            await using var phone = await Phone.Start();
            Open(phone, Solo);
            var screen = phone.Do("item RViewSocialList 7", "type et_url https://foursquare.com/v/12ab4", "tap bt_confirm");
            Assert.Contains("#CVMail \"12ab4\"", screen);
            Assert.True(Saved(phone, 1054, "12ab4"));
        }
    }
}
