/*
 * Sends HTTP requests on Android and fetches OAuth 1.0 tokens and user info from Twitter and
 * Tumblr. MakeRequest is the general path: it builds a fresh HttpClient over AndroidClientHandler,
 * sets headers, calls the verb picked by eRequestMethod and returns the status name and body in a
 * dictionary keyed by MOUtility.eResult, or null when anything throws. LoadImageFromURL downloads
 * a whole resource into a memory stream. The token methods fill an OAuth argument set, build an
 * HMAC-SHA1 signing key from the consumer secret and any token secret, and pass both to
 * OAuth.GetHttpResponse, returning its string unchanged; GetThumblrUserInfo also deserializes the
 * reply and keeps it only when its status is 200.
 */
using ZenvoRo.Shared.ENM;
using System;
using System.Collections.Generic; 
using System.Net; 
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZenvoRo.Shared;
using Rover.Shared.Helper;
using System.Net.Http;
using System.IO; 

namespace ZenvoRo.Shared
{

    public class HttpUtility
    {
        /// <summary>
        /// Non-success status codes do not throw here; they come back as their HttpStatusCode name,
        /// so 404 gives "NotFound". Only an exception, such as a malformed URL or a network
        /// failure, yields null. Callers like Instagram compare the status entry with "OK".
        /// </summary>
        public static async Task<Dictionary<int, string>> MakeRequest(string requestURL, eRequestMethod method,
            string strBody = null, string strAuthHeader = "", string contentType = "application/json")
        {
            // The client is created per call, so the default headers set below apply to this
            // request only. Disposing the client also disposes the handler it was built with.
            using (HttpClient client = new HttpClient(new Xamarin.Android.Net.AndroidClientHandler()))
            {
                try
                {
                    string strResult = null;
                    HttpResponseMessage resMsg = null;
                    Dictionary<int, string> dictResult = new Dictionary<int, string>();

                    try
                    {
                        // A relative or malformed URL makes the Uri constructor throw, and the
                        // outer catch turns that into a null result.
                        Uri uri = new Uri(requestURL);

                        client.DefaultRequestHeaders.Add("ContentType", contentType);
                        client.DefaultRequestHeaders.Add("Charset", "utf-8");
                        client.DefaultRequestHeaders.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue() { Private = true };

                        // An auth string containing "X-Api-Key" sends the fixed X-Api-Key header
                        // and nothing else from the string. Any other non-empty string is sent as
                        // Basic auth, and an empty string sends no auth header.
                        if (!string.IsNullOrEmpty(strAuthHeader))
                        {
                            if (strAuthHeader.Contains("X-Api-Key"))
                            {
                                client.DefaultRequestHeaders.Add("X-Api-Key", "YOUR_API_KEY");
                            }
                            else if (!string.IsNullOrEmpty(strAuthHeader))
                            {
                                // The whole string is encoded as UTF-8 and then Base64. For
                                // example, "user:pass" becomes "Basic dXNlcjpwYXNz".
                                client.DefaultRequestHeaders.Add("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(strAuthHeader)));
                            }
                        }

                        if (method == eRequestMethod.eGet)
                        {
                            resMsg = await client.GetAsync(uri);
                            // Every branch adds both eStatus and eData, so a returned dictionary
                            // always holds both keys.
                            dictResult.Add((int)MOUtility.eResult.eStatus, resMsg.StatusCode.ToString());
                            Console.WriteLine("StatusCode:" + resMsg.StatusCode.ToString());
                            strResult = await resMsg.Content.ReadAsStringAsync();
                            dictResult.Add((int)MOUtility.eResult.eData, strResult);
                        }
                        else if (method == eRequestMethod.eDelete)
                        {
                            resMsg = await client.DeleteAsync(uri);
                            Console.WriteLine("StatusCode:" + resMsg.StatusCode.ToString());
                            dictResult.Add((int)MOUtility.eResult.eStatus, resMsg.StatusCode.ToString());
                            strResult = await resMsg.Content.ReadAsStringAsync();
                            dictResult.Add((int)MOUtility.eResult.eData, strResult);
                        }
                        else
                        {
                            // A null or empty body sends the request with no content at all, not
                            // an empty string.
                            HttpContent httpContent = string.IsNullOrEmpty(strBody) ? null : new StringContent(strBody, Encoding.UTF8, contentType);
                            // Any value other than ePost reaches PutAsync here, including an
                            // undefined enum value cast from an int.
                            resMsg = method == eRequestMethod.ePost ? await client.PostAsync(uri, httpContent) : await client.PutAsync(uri, httpContent);
                            Console.WriteLine("StatusCode:" + resMsg.StatusCode.ToString());
                            dictResult.Add((int)MOUtility.eResult.eStatus, resMsg.StatusCode.ToString());

                            strResult = await resMsg.Content.ReadAsStringAsync();
                            dictResult.Add((int)MOUtility.eResult.eData, strResult);
                        }
                    }
                    finally
                    {
                        // The body has already been read into strResult, so disposing the response
                        // is fine. This also runs when a call throws, before the exception reaches
                        // the outer catch.
                        resMsg?.Dispose();
                    }
                    return dictResult;
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc);
                    return null;
                }
            }
        }

        public enum eRequestMethod
        {
            eGet = 1,
            ePost = 2,
            ePut = 3,
            eDelete = 4
        }

        private static string m_golbalSign;

        /// <summary>
        /// Returns null on any failure. The image is read in full before its client is disposed.
        /// </summary>
        public static async Task<Stream> LoadImageFromURL(string imageURL)
        {
            Stream stream = null;

            try
            {
                HttpClientHandler handler = new Xamarin.Android.Net.AndroidClientHandler();
                // The handler is asked to decompress gzip and deflate responses, so the bytes read
                // are already inflated.
                handler.AutomaticDecompression = System.Net.DecompressionMethods.Deflate | System.Net.DecompressionMethods.GZip;
                using (HttpClient client = new HttpClient(handler))
                {
                    // The stream is built over the full byte array, so its position starts at 0
                    // and it needs no rewind before use.
                    stream = new MemoryStream(await client.GetByteArrayAsync(imageURL));
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return stream;
        }


        /// <summary>
        /// Requests an OAuth 1.0 request token from Twitter, with the callback pointing at the
        /// dashboard host and tagged socialname=twitter.
        /// </summary>
        public static async Task<string> GetTwitterToken(string secretkey, string consumerkey)
        {
            OAuth obj = new OAuth();

            Dictionary<string, string> oauth_arguments = new Dictionary<string, string>
            {
                ["oauth_nonce"] = obj.GenerateNonce(),
                ["oauth_callback"] = MOApiUrls.DASHBOARDAPI + "/Callback.aspx?socialname=twitter",
                ["oauth_signature_method"] = "HMAC-SHA1",
                ["oauth_timestamp"] = obj.GetTimeStamp(),
                ["oauth_consumer_key"] = consumerkey,
                ["oauth_version"] = "1.0"
            };

            // Setting up the signing key
            string key = Uri.EscapeDataString(secretkey);
            // An HMAC-SHA1 key is the escaped consumer secret, then "&", then the token secret. No
            // token secret exists yet at this stage, so the key ends with a bare "&".
            key += "&";

            // A null result from GetHttpResponse passes through as null; any other string is
            // returned as-is.
            string result = await obj.GetHttpResponse("https://api.twitter.com/", "oauth/request_token", "POST", oauth_arguments, key);

            if (result != null)
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Works the same way as GetTwitterToken, but uses the Tumblr host and a callback tagged
        /// socialname=tumblr.
        /// </summary>
        public static async Task<string> GetTumblrToken(string secretkey, string consumerkey)
        {
            OAuth obj = new OAuth();

            Dictionary<string, string> oauth_arguments = new Dictionary<string, string>
            {
                ["oauth_nonce"] = obj.GenerateNonce(),
                ["oauth_callback"] = MOApiUrls.DASHBOARDAPI + "/Callback.aspx?socialname=tumblr",
                ["oauth_signature_method"] = "HMAC-SHA1",
                ["oauth_timestamp"] = obj.GetTimeStamp(),
                ["oauth_consumer_key"] = consumerkey,
                ["oauth_version"] = "1.0"
            };

            // Setting up the signing key
            string key = Uri.EscapeDataString(secretkey);
            key += "&";

            string result = await obj.GetHttpResponse("https://www.tumblr.com/", "oauth/request_token", "POST", oauth_arguments, key);

            if (result != null)
            {
                return result;
            }

            return null;
        }


        public static async Task<string> GetThumblrAuthToken(string secretkey, string consumerkey, string token)
        {
            OAuth obj = new OAuth();

            // The token must have at least three '|'-separated parts, or the tokens[1] and
            // tokens[2] reads throw. For "abc|123|xyz", the token is abc, the verifier is 123 and
            // the token secret is xyz.
            string[] tokens = token.Split('|');

            string oauth_token = tokens[0];
            string oauth_verifier = tokens[1];
            string tock_key_secret = tokens[2];
            Dictionary<string, string> oauth_arguments = new Dictionary<string, string>
            {
                ["oauth_nonce"] = obj.GenerateNonce(),
                ["oauth_consumer_key"] = consumerkey,
                ["oauth_signature_method"] = "HMAC-SHA1",
                ["oauth_token"] = oauth_token,
                ["oauth_verifier"] = oauth_verifier,
                ["oauth_timestamp"] = obj.GetTimeStamp(),
                ["oauth_version"] = "1.0"
            };

            // Setting up the signing key
            string key = Uri.EscapeDataString(secretkey) + "&" + Uri.EscapeDataString(tock_key_secret);

            // Exchanges the request token and verifier for an access token.
            string result = await obj.GetHttpResponse("https://www.tumblr.com/", "oauth/access_token", "POST", oauth_arguments, key);

            if (result != null)
            {
                return result;
            }

            return null;
        }


        public static async Task<ThumblrUserInfo> GetThumblrUserInfo(string secretkey, string consumerkey, string token)
        {
            OAuth obj = new OAuth();

            // This token has only two parts: "token|secret". A string without a '|' makes
            // tokens[1] throw.
            string[] tokens = token.Split('|');

            string oauth_token = tokens[0];
            string tock_key_secret = tokens[1];
            Dictionary<string, string> oauth_arguments = new Dictionary<string, string>
            {
                ["oauth_nonce"] = obj.GenerateNonce(),
                ["oauth_consumer_key"] = consumerkey,
                ["oauth_signature_method"] = "HMAC-SHA1",
                ["oauth_token"] = oauth_token,
                ["oauth_timestamp"] = obj.GetTimeStamp(),
                ["oauth_version"] = "1.0"
            };

            // Setting up the signing key
            string key = Uri.EscapeDataString(secretkey) + "&" + Uri.EscapeDataString(tock_key_secret);

            // A signed GET to the user info endpoint, using the same key layout as the access
            // token call.
            string result = await obj.GetHttpResponse("https://api.tumblr.com/", "v2/user/info", "GET", oauth_arguments, key);

            if (result != null)
            {

                ThumblrUserInfo Obj = JsonConvert.DeserializeObject<ThumblrUserInfo>(result);
                // A reply whose JSON status is anything but 200 is dropped and reported as null.
                if(Obj.Jsonstatus.Status == 200)
                {
                    return Obj;

                }else
                return null;
            }

            return null;
        }


    }
}
