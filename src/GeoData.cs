/*
 * Json.NET model of a geolocation reply. It holds the status, the country name and code, and the
 * IP address, which is read from the "query" field.
 */
using Newtonsoft.Json;

public class GeoData
{
    public const string SuccessResult = "success";

    [JsonProperty("status")]
    public string Status { get; set; }

    [JsonProperty("country")]
    public string Country { get; set; }

    [JsonProperty("countryCode")]
    public string CountryCode { get; set; }

    [JsonProperty("query")]
    public string IpAddress { get; set; }
}
