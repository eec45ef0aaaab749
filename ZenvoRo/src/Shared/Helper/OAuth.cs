using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Rover.Shared.Helper
{
    /// <summary>
    /// OAuth 1.0a request signing (RFC 5849, HMAC-SHA1), used by HttpUtility for the Twitter and
    /// Tumblr token and user-info calls.
    /// </summary>
    public class OAuth
    {
        /// <summary>
        /// 32 random hex characters, new for every request.
        /// </summary>
        public string GenerateNonce()
        {
            byte[] bytes = new byte[16];
            RandomNumberGenerator.Fill(bytes);
            return Convert.ToHexString(bytes).ToLowerInvariant();
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public string GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Signs and sends one request to baseUrl + resource. oauthArgs are the protocol parameters
        /// (oauth_consumer_key, oauth_nonce, oauth_timestamp, …, without oauth_signature); signingKey
        /// is "escaped consumer secret&amp;escaped token secret". The parameters travel in an
        /// "Authorization: OAuth …" header; a query string in resource is signed with them.
        /// Returns the body of a successful reply, or null on a failed reply or any error.
        /// </summary>
        public async Task<string> GetHttpResponse(string baseUrl, string resource, string httpMethod, Dictionary<string, string> oauthArgs, string signingKey)
        {
            try
            {
                Uri uri = new Uri(new Uri(baseUrl), resource);
                string method = httpMethod.ToUpperInvariant();

                var protocolParams = oauthArgs
                    .Where(p => p.Key != "oauth_signature")
                    .Select(p => new KeyValuePair<string, string>(p.Key, p.Value ?? string.Empty))
                    .ToList();

                // Signature base string: method, the URL without query or fragment, and every
                // parameter (protocol and query) encoded, sorted by name then value, joined.
                var allParams = new List<KeyValuePair<string, string>>(protocolParams);
                allParams.AddRange(ParseQuery(uri.Query));
                string normalizedParams = string.Join("&", allParams
                    .Select(p => new { Key = Escape(p.Key), Value = Escape(p.Value) })
                    .OrderBy(p => p.Key, StringComparer.Ordinal)
                    .ThenBy(p => p.Value, StringComparer.Ordinal)
                    .Select(p => p.Key + "=" + p.Value));
                string baseUri = uri.GetLeftPart(UriPartial.Path);
                string signatureBase = method + "&" + Escape(baseUri) + "&" + Escape(normalizedParams);

                string signature;
                using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(signingKey ?? string.Empty)))
                {
                    signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(signatureBase)));
                }
                protocolParams.Add(new KeyValuePair<string, string>("oauth_signature", signature));

                string authorization = "OAuth " + string.Join(", ", protocolParams
                    .OrderBy(p => p.Key, StringComparer.Ordinal)
                    .Select(p => Escape(p.Key) + "=\"" + Escape(p.Value) + "\""));

                using (HttpClient client = new HttpClient(new Xamarin.Android.Net.AndroidClientHandler()))
                using (var request = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    request.Headers.TryAddWithoutValidation("Authorization", authorization);
                    if (method == "POST" || method == "PUT")
                    {
                        request.Content = new StringContent(string.Empty, Encoding.UTF8, "application/x-www-form-urlencoded");
                    }

                    using (HttpResponseMessage response = await client.SendAsync(request))
                    {
                        string body = await response.Content.ReadAsStringAsync();
                        Console.WriteLine("OAuth " + method + " " + baseUri + ": " + response.StatusCode);
                        return response.IsSuccessStatusCode ? body : null;
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                return null;
            }
        }

        // RFC 3986 percent-encoding: everything but A-Z a-z 0-9 - . _ ~ is escaped.
        static string Escape(string value)
        {
            return Uri.EscapeDataString(value ?? string.Empty);
        }

        static IEnumerable<KeyValuePair<string, string>> ParseQuery(string query)
        {
            if (string.IsNullOrEmpty(query))
                yield break;

            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                yield return new KeyValuePair<string, string>(
                    Uri.UnescapeDataString(key.Replace('+', ' ')),
                    Uri.UnescapeDataString(value.Replace('+', ' ')));
            }
        }
    }
}
