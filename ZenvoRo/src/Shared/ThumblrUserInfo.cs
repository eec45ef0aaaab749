/*
 * Newtonsoft.Json classes that map Tumblr's nested user-info reply. JsonProperty ties each C# name
 * to its JSON key. Only the status, the user's name and each blog's name, title and url are read;
 * other keys in the reply are ignored.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// Tumblr's reply to GET v2/user/info:
    /// {"meta":{"status":200,"msg":"OK"},"response":{"user":{"name":…,"blogs":[…]}}}.
    /// </summary>
    public class ThumblrUserInfo
    {
        /// <summary>
        /// The property name differs from the JSON key "meta"; JsonProperty makes the mapping.
        /// </summary>
        [JsonProperty("meta")]
        public ThumblrStatus Jsonstatus { get; set; }

        [JsonProperty("response")]
        public ThumblrResponse ResponseDetail { get; set; }
    }

    public class ThumblrStatus
    {
        [JsonProperty("status")]
        public int Status { get; set; }
    }

    public class ThumblrResponse
    {
        [JsonProperty("user")]
        public ThumblrUser User { get; set; }
    }

    public class ThumblrUser
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("blogs")]
        public List<ThumblrBlog> Blogs { get; set; } = new List<ThumblrBlog>();
    }

    /// <summary>
    /// One of the user's blogs; name is its short name ("name.tumblr.com").
    /// </summary>
    public class ThumblrBlog
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }
}
