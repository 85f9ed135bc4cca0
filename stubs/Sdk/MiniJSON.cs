// Stand-in for the MiniJSON reader: System.Text.Json parses, the result comes in MiniJSON's types.
using System.Collections;
using System.Text.Json;

public static class MiniJSON
{
    // Hashtable, ArrayList, double, string, bool or null; null for text that isn't JSON.
    public static object jsonDecode(string json)
    {
        if (string.IsNullOrEmpty(json))
            return null;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Read(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Hashtable table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    table[p.Name] = Read(p.Value);
                return table;
            case JsonValueKind.Array:
                ArrayList list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Read(item));
                return list;
            case JsonValueKind.Number:
                return e.GetDouble();
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
        }
        return null;
    }
}
