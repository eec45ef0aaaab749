/*
 * Defines a JSON-mapped add-on record with name, icon, type and id, plus a static factory that
 * builds a fixed catalogue of six add-ons. UTCOffset is kept out of the JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenvoRo.Shared
{
    public class AddonProduct
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("type")]
        public int Type { get; set; }

        [JsonProperty("id")]
        public int Id { get; set; }

        /// <summary>
        /// JsonIgnore keeps Newtonsoft from writing or reading this property, so it stays
        /// TimeSpan.Zero unless code sets it.
        /// </summary>
        [JsonIgnore]
        public TimeSpan UTCOffset { get; set; }

        /// <summary>
        /// Icon is not set here and stays null until assigned.
        /// </summary>
        public AddonProduct(string Name, int Type, int Id)
        {
            this.Name = Name;
            this.Type = Type;
            this.Id = Id;
        }

        /// <summary>
        /// Each call builds a new list with ids 0 through 5 in order; the first two entries have
        /// type 1 and the other four have type 2.
        /// </summary>
        public static List<AddonProduct> GetAddOnProducts()
        {
            var addons = new List<AddonProduct>();
            addons.Add(new AddonProduct("Notes", 1, 0));
            addons.Add(new AddonProduct("Testimonial", 1, 1));
            addons.Add(new AddonProduct("Voice", 2, 2));
            addons.Add(new AddonProduct("Discovery", 2, 3));
            addons.Add(new AddonProduct("Call", 2, 4));
            addons.Add(new AddonProduct("Chat", 2, 5));
            return addons;
        }
    }
}
