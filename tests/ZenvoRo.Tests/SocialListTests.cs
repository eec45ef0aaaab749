/*
 * Exercises the project's list of social accounts: opening it, connecting providers through their
 * sign-in pages, choosing a page or account, and disconnecting. The test backend plays the
 * provider's part in sign-in. SignInOnProvider requests the page the WebView shows straight from
 * the backend and hands the redirect it answers back to the app, which then lists choices or saves
 * the connection. Assertions check both the screen dump and the backend's SocialAuths rows.
 * SocialNetworksTests reuses Open and SignInOnProvider.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace ZenvoRo.Tests
{
    public class SocialListTests
    {
        /// <summary>
        /// ID of the project under which the default account's connections are saved. The web tools
        /// tests use the same GUID in their page URLs.
        /// </summary>
        static readonly Guid AnaBakery = Guid.Parse("9a000000-0000-4000-8000-000000000001");

        /// <summary>
        /// The from value becomes the GetAccess extra, which decides where Done leads;
        /// fromGetstarted gives the onboarding variant.
        /// </summary>
        internal static string Open(Phone phone, string email = "ana@zenvoro.example", string from = "social") =>
            phone.SignIn(email, "Secret123", "start SocialList GetAccess=" + from);

        /// <summary>The person signs in on the provider's page the WebView shows; the page then goes where the provider sends it.</summary>
        internal static async Task<string> SignInOnProvider(Phone phone, string screen)
        {
            // Takes the first page= URL in the dump, which is the provider page the WebView was
            // sent to. A screen without such a URL makes the Uri constructor throw.
            var page = new Uri(Regex.Match(screen, @"page=(\S+)").Groups[1].Value);
            // Redirects are not followed, so the provider's answer can be read from the Location
            // header.
            using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            // The request goes to the backend's own address, with the Host header naming the
            // provider, so the backend answers as that provider.
            var request = new HttpRequestMessage(HttpMethod.Get, phone.Backend.Url + page.PathAndQuery);
            request.Headers.Host = page.Host;
            var reply = await http.SendAsync(request);
            // The redirect target is handed to the WebView as if the page had navigated there, and
            // the screen after that step is returned.
            return phone.Do("web " + reply.Headers.Location);
        }

        [Fact]
        public async Task List_shows_the_projects_connections_and_Done_goes_back()
        {
            await using var phone = await Phone.Start();
            var screen = Open(phone);
            Assert.Contains("#CVName \"Facebook\"", screen);
            Assert.Contains("#CVMail \"anasbakery\"", screen);
            Assert.Contains("Disconnect", screen);
            Assert.Contains("call us at", screen);
            Assert.DoesNotContain("activity: SocialList", phone.Do("tap doneButton"));
        }

        [Fact]
        public async Task Connecting_Facebook_saves_the_chosen_page()
        {
            await using var phone = await Phone.Start();
            Open(phone);
            // Row 1 starts Facebook, and after sign-in the account's pages are listed to choose
            // from.
            var screen = await SignInOnProvider(phone, phone.Do("item RViewSocialList 1"));
            Assert.Contains("Ana's Bakery", screen);
            // headerrefresh reloads the list from the backend, so the name shown comes from the
            // saved row.
            screen = phone.Do("item recyclerView1 1", "tap bt_confirm", "tap headerrefresh");
            Assert.Contains("#CVMail \"Ana's Catering\"", screen);
            Assert.Contains(phone.Backend.Data.SocialAuths, a => a.ProjectID == AnaBakery && a.SocialMediaTypeID == 1051 && a.Name == "Ana's Catering");
        }

        [Fact]
        public async Task Declined_Facebook_sign_in_changes_nothing()
        {
            await using var phone = await Phone.Start();
            Open(phone);
            phone.Do("item RViewSocialList 1");
            // A declined sign-in returns to the redirect page with an error parameter. The app
            // stays on the list and shows no alert.
            var screen = phone.Do("web https://create.zenvoro.example/Default2.aspx?error=access_denied#_=_");
            Assert.Contains("activity: SocialList", screen);
            Assert.DoesNotContain("dialog:", screen);
            Assert.DoesNotContain(phone.Backend.Data.SocialAuths, a => a.SocialMediaTypeID == 1051 && a.ProjectID == AnaBakery);
        }

        [Fact]
        public async Task Connecting_Instagram_needs_a_page_with_a_business_account()
        {
            await using var phone = await Phone.Start();
            Open(phone);
            var screen = await SignInOnProvider(phone, phone.Do("item RViewSocialList 3"));
            screen = phone.Do("item recyclerView1 1");
            // A page without a linked business account cannot be confirmed.
            Assert.Contains("no Instagram business account", screen);
            Assert.DoesNotContain("#bt_confirm", screen);
            phone.Do("item recyclerView1 0", "tap bt_confirm");
            // The saved row keeps the chosen page's business account ID in Param3.
            Assert.Contains(phone.Backend.Data.SocialAuths, a => a.ProjectID == AnaBakery && a.SocialMediaTypeID == 33622 && a.Param3 == "17841400000001");
        }

        [Fact]
        public async Task Instagram_publisher_sign_in_with_a_security_code()
        {
            await using var phone = await Phone.Start();
            Open(phone);
            // The publisher sign-in takes two taps of ig_button before the security code field
            // appears.
            var screen = phone.Do("item RViewSocialList 2", "type ig_username solo.studio", "type ig_password InstaPass1", "tap ig_button", "tap ig_button");
            Assert.Contains("#ig_code", screen);
            // The code is read from the last code mail that the backend recorded.
            var code = phone.Backend.Data.Mails.Last(m => m.Kind == "instagram-code").Code;
            Assert.Contains("#CVMail \"solo.studio\"", phone.Do("type ig_code " + code, "tap ig_button"));
        }

        [Fact]
        public async Task Disconnect_removes_the_account_on_the_backend()
        {
            await using var phone = await Phone.Start();
            Open(phone);
            // Tapping a connected row asks for removal instead of starting a sign-in.
            Assert.Contains("Remove Account?", phone.Do("item RViewSocialList 4"));
            var screen = phone.Do("tap Remove");
            Assert.DoesNotContain("anasbakery", screen);
            Assert.DoesNotContain(phone.Backend.Data.SocialAuths, a => a.ProjectID == AnaBakery && a.SocialMediaTypeID == 1052);
        }

        [Fact]
        public async Task Disconnect_on_a_redrawn_row_asks_to_remove_that_account()
        {
            await using var phone = await Phone.Start();
            Open(phone);
            // Removing row 4 makes the list redraw, and row 1 is then connected through the
            // provider.
            await SignInOnProvider(phone, phone.Do("item RViewSocialList 4", "tap Remove", "item RViewSocialList 1"));
            phone.Do("item recyclerView1 0", "tap bt_confirm");
            // The redrawn row 1 is now connected, so tapping it must ask to remove that account
            // instead of signing in again.
            var screen = phone.Do("item RViewSocialList 1");
            Assert.Contains("Remove Account?", screen);
            Assert.Contains("activity: SocialList", screen);
        }

        [Fact]
        public async Task Done_from_onboarding_goes_home_only_with_an_account_connected()
        {
            await using var phone = await Phone.Start();
            var screen = Open(phone, "solo@zenvoro.example", "fromGetstarted");
            Assert.Contains("#doneButton \"Let's Go\"", screen);
            Assert.Contains("#btnsignout", screen);
            // In onboarding mode, Done refuses to leave while nothing is connected.
            Assert.Contains("Connect your social accounts", phone.Do("tap doneButton"));
            await SignInOnProvider(phone, phone.Do("tap OK", "item RViewSocialList 1"));
            // Once one account is connected, Done leads to Home.
            Assert.Contains("activity: Home", phone.Do("item recyclerView1 0", "tap bt_confirm", "tap doneButton"));
        }
    }
}
