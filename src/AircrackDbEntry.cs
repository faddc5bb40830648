/*
 * Holds one simulated device record for the graph: an id, a MAC-style address, a vendor label, a
 * weekday and an hour. The constructor stores the values it is given when both the address and the
 * vendor are passed. Otherwise it draws a matching address and vendor pair from a fixed table and
 * a random weekday and hour using Unity's Random. The weekday and hour together pick the graph
 * cell where the record is drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class AircrackDbEntry
{
    public int id;
    public string station;
    public string mac;
    public string vendor;
    /// <summary>
    /// Holds one of the three-letter names Sun to Sat; with hour it must form an AircrackGraph cell
    /// id such as "Mon-13".
    /// </summary>
    public string day;
    /// <summary>
    /// In the random path this is 0 to 23, one of the graph's 24 columns per day.
    /// </summary>
    public int hour;
    public AircrackDbEntry(int i, string m = null, string v = null, string d = null, int h = 0)
    {
        id = i;

        // Both m and v must be non-null for the given values to be kept; if either is null, d and
        // h are ignored too. For example, new AircrackDbEntry(3, "AB:CD:EF:01:23:45", null, "Mon",
        // 5) gets a preset address, a random day and a random hour.
        if (m != null && v != null)
        {
            mac = m;
            vendor = v;
            day = d;
            hour = h;
        }
        else
        {
            UsePreset();
            day = GetRandomDay();
            // Integer Random.Range excludes its upper bound, so the hour is 0 to 23.
            hour = Random.Range(0, 24);
        }
    }
    private string GetRandomDay()
    {
        var daysOfWeek = new List<string>() { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
        // Count is 7, so the index falls in 0 to 6.
        return daysOfWeek[Random.Range(0, daysOfWeek.Count)];
    }
    private string GetRandomId()
    {
        string id = string.Empty;

        // The ten digits appear four times after the 26 letters, so each digit is drawn with odds
        // of 4/56 and each letter with 1/56.
        string alphaNumeric = "abcdefghijklmnopqrstuvwxyz012345678901234567890123456789";
        // Six passes of two characters and a colon build an 18-character string like
        // "ab:cd:ef:01:23:45:". TrimEnd removes the final colon, leaving 17 characters, and
        // ToUpper turns the letters to capitals.
        for(int i=0; i<6; i++)
        {
            id += alphaNumeric[Random.Range(0, alphaNumeric.Length)];
            id += alphaNumeric[Random.Range(0, alphaNumeric.Length)];
            id += ":";
        }
        return id.TrimEnd(':').ToUpper();
    }
    private string GetPresetId()
    {
        var presets = new List<string>()
        {
            "A1:FB:45:01:E9:B9",
            "E2:31:71:F0:D3:FE",
            "61:CC:2C:DF:2F:F3",
            "B1:06:5D:92:12:DA",
            "35:D0:1D:5C:6F:D1",
            "89:F5:D3:6E:D6:CB",
            "93:4A:FD:4C:4B:E8",
            "E3:70:44:65:CC:FD",
            "2A:C2:6A:4A:F5:D3",
            "08:6D:F3:2B:26:95",
            "5F:96:CB:06:A6:32",
            "93:0B:C4:24:DE:A3",
            "D5:B0:CA:28:EA:56",
            "11:70:22:9D:07:6F",
            "94:10:6C:09:80:8D",
            "11:4F:28:2B:B4:3C",
            "56:F5:62:F7:64:92",
            "6E:25:31:02:07:60",
            "CF:C4:E5:B6:1F:95",
            "45:13:57:D3:BB:47",
        };
        // Picks one of the twenty addresses with equal odds.
        return presets[Random.Range(0, presets.Count)];
    }
    private string GetRandomVendor()
    {
        var preset = new List<string>() { "Apple", "Google", "Samsung", "HTC", "Motorola", "LG", "BlackBerry", "Nokia", "Sony" };
        return preset[Random.Range(0, preset.Count)];
    }
    private void UsePreset()
    {
        var presets = new Dictionary<string, string>()
        {
            { "A1:FB:45:01:E9:B9", "Apple" },
            { "E2:31:71:F0:D3:FE", "Google" },
            { "61:CC:2C:DF:2F:F3", "Samsung" },
            { "B1:06:5D:92:12:DA", "HTC" },
            { "35:D0:1D:5C:6F:D1", "Motorola" },
            { "89:F5:D3:6E:D6:CB", "LG" },
            { "93:4A:FD:4C:4B:E8", "BlackBerry" },
            { "E3:70:44:65:CC:FD", "Nokia" },
            { "2A:C2:6A:4A:F5:D3", "Sony" },
            { "08:6D:F3:2B:26:95", "Apple" },
            { "5F:96:CB:06:A6:32", "Google" },
            { "93:0B:C4:24:DE:A3", "Samsung" },
            { "D5:B0:CA:28:EA:56", "Apple" },
            { "11:70:22:9D:07:6F", "Google" },
            { "94:10:6C:09:80:8D", "HTC" },
            { "11:4F:28:2B:B4:3C", "LG" },
            { "56:F5:62:F7:64:92", "Samsung" },
            { "6E:25:31:02:07:60", "Apple" },
            { "CF:C4:E5:B6:1F:95", "Google" },
            { "45:13:57:D3:BB:47", "Motorola" },
        };
        // The keys are copied into a list so one can be picked by random index; looking the vendor
        // up by that same key keeps mac and vendor a matching pair.
        var keys = new List<string>(presets.Keys);
        string key = keys[Random.Range(0, keys.Count)];

        mac = key;
        vendor = presets[key];
    }
}
