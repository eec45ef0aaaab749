/*
 * Defines the data types that Newtonsoft.Json fills from a JSON document holding a list of
 * locations. A GoogleLocationList holds a list of Location records. Each Location nests its
 * category, key, coordinates, opening info, state flags, metadata links and postal address as
 * separate small types. Every property maps to an exact camelCase JSON name.
 * NullValueHandling.Ignore makes null values get skipped both when writing and when reading, so a
 * JSON null leaves the property at its default. The types hold no logic; they only carry values.
 */
using System;
using System.Collections.Generic;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// [Serializable] only marks the type for runtime serialization; the JSON shape comes entirely
    /// from the JsonProperty attributes.
    /// </summary>
    [Serializable]
    public class GoogleLocationList
    {
        /// <summary>
        /// Stays null when the JSON has no "locations" key or holds null there, so callers must
        /// check it before iterating.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "locations", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<Location> locations { get; set; }
    }

    [Serializable]
    public class Location
    {
        /// <summary>
        /// "name" and "locationName" are separate JSON fields and are mapped independently; neither
        /// is derived from the other.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "name", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string name { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "locationName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string locationName { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "primaryPhone", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string primaryPhone { get; set; }
        /// <summary>
        /// Nested objects such as this one stay null when the key is absent, so chained access like
        /// primaryCategory.displayName needs a null check.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "primaryCategory", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public PrimaryCategory primaryCategory { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "locationKey", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public LocationKey locationKey { get; set; }
        /// <summary>
        /// Latitude and longitude are doubles, so a missing latlng object gives null, but a present
        /// object with missing fields gives 0.0 for each.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "latlng", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Latlng latlng { get; set; }
        /// <summary>
        /// The status string is copied as sent; nothing here checks or limits its values.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "openInfo", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public OpenInfo openInfo { get; set; }
        /// <summary>
        /// Every flag in LocationState is a bool, so an absent or null field reads as false; "not
        /// sent" and "false" cannot be told apart.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "locationState", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public LocationState locationState { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "metadata", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Metadata metadata { get; set; }
        /// <summary>
        /// This languageCode belongs to the location itself; Address has its own languageCode
        /// field, and the two are never synced.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "languageCode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string languageCode { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "address", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public Address address { get; set; }
    }

    [Serializable]
    public class OpenInfo
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "status", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string status { get; set; }
        /// <summary>
        /// Being a bool, this reads as false when the JSON omits it; Ignore has no effect on value
        /// types when writing.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "canReopen", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool canReopen { get; set; }
    }

    [Serializable]
    public class LocationState
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "canUpdate", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool canUpdate { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "canDelete", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool canDelete { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "isVerified", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool isVerified { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "isPublished", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public bool isPublished { get; set; }
    }

    [Serializable]
    public class Metadata
    {
        /// <summary>
        /// Both URLs are plain strings taken as sent, with no parsing or validation.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "mapsUrl", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string mapsUrl { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "newReviewUrl", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string newReviewUrl { get; set; }
    }

    [Serializable]
    public class Address
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "regionCode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string regionCode { get; set; }
        /// <summary>
        /// Independent of Location.languageCode; the two can hold different values.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "languageCode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string languageCode { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "postalCode", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string postalCode { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "administrativeArea", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string administrativeArea { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "locality", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string locality { get; set; }
        /// <summary>
        /// The lines keep the order they have in the JSON array; the list is null, not empty, when
        /// the key is missing.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "addressLines", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public List<string> addressLines { get; set; }
    }

    [Serializable]
    public class PrimaryCategory
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "displayName", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string displayName { get; set; }
        /// <summary>
        /// categoryId is kept as a string, so no numeric parsing happens and any text the JSON
        /// sends is accepted.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "categoryId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string categoryId { get; set; }
    }

    [Serializable]
    public class LocationKey
    {
        /// <summary>
        /// Both key parts are strings and either can be null on its own when only one is present.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "placeId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string placeId { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "requestId", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string requestId { get; set; }
    }

    [Serializable]
    public class Latlng
    {
        /// <summary>
        /// A JSON null here is skipped, leaving 0.0, the same value as an absent field.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "latitude", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double latitude { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "longitude", NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public double longitude { get; set; }
    }
}
