// Stand-in for the JSONObject plug-in, handing the parsing on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
    JsonElement mElement;

    public JSONObject(string text)
    {
        try
        {
            mElement = JsonDocument.Parse(text).RootElement;
        }
        catch (JsonException)
        {
        }
    }

    JSONObject(JsonElement element)
    {
        mElement = element;
    }

    public JSONObject this[string key] =>
        mElement.ValueKind == JsonValueKind.Object && mElement.TryGetProperty(key, out JsonElement value) ? new JSONObject(value) : null;

    public JSONObject this[int index] =>
        mElement.ValueKind == JsonValueKind.Array && index < mElement.GetArrayLength() ? new JSONObject(mElement[index]) : null;

    public string str => mElement.ValueKind == JsonValueKind.String ? mElement.GetString() : null;
}
