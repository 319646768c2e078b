// Replacement for the JSON library that the publisher uses under NicoNicoMiniJSON: the parsing is
// handed on to System.Text.Json, and the result comes back in the shapes that the callers cast.
using System.Collections.Generic;
using System.Text.Json;

namespace NicoNicoMiniJSON
{
    /// <summary>
    /// JSON テキストを .NET の値に変換する。
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// オブジェクトは Dictionary&lt;string, object&gt;、配列は List&lt;object&gt;、整数は long、
        /// それ以外の数値は double、文字列・真偽値・null はそのまま返す。JSON として不正なら null を返す。
        /// </summary>
        public static object Deserialize(string json)
        {
            try
            {
                using(JsonDocument document = JsonDocument.Parse(json))
                {
                    return toObject(document.RootElement);
                }
            }
            catch(JsonException)
            {
                return null;
            }
        }

        private static object toObject(JsonElement element)
        {
            switch(element.ValueKind)
            {
                case JsonValueKind.Object:
                    var dictionary = new Dictionary<string, object>();
                    foreach(JsonProperty property in element.EnumerateObject())
                    {
                        dictionary[property.Name] = toObject(property.Value);
                    }
                    return dictionary;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach(JsonElement item in element.EnumerateArray())
                    {
                        list.Add(toObject(item));
                    }
                    return list;
                case JsonValueKind.Number:
                    long integer;
                    if(element.TryGetInt64(out integer))
                    {
                        return integer;
                    }
                    return element.GetDouble();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
