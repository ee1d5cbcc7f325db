// Stand-in for LitJson (not served by the NuGet registry): JsonData and JsonMapper as src/ calls them, built on System.Text.Json.
#nullable disable
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LitJson {

    // One JSON value: an object (ordered properties), an array, or a scalar (string, int, double, bool, null).
    public class JsonData {
        internal OrderedDictionary<string, JsonData> obj;
        internal List<JsonData> array;
        internal object value;

        internal static JsonData Object() {
            JsonData d = new JsonData();
            d.obj = new OrderedDictionary<string, JsonData>();
            return d;
        }

        internal static JsonData Array() {
            JsonData d = new JsonData();
            d.array = new List<JsonData>();
            return d;
        }

        internal static JsonData Scalar(object value) {
            JsonData d = new JsonData();
            d.value = value;
            return d;
        }

        // Get throws KeyNotFoundException for a missing key; set adds or replaces, keeping insertion order.
        public JsonData this[string key] {
            get {
                if (obj == null) {
                    throw new InvalidOperationException("JsonData is not an object");
                }
                JsonData found;
                if (!obj.TryGetValue(key, out found)) {
                    throw new KeyNotFoundException("JsonData has no key '" + key + "'");
                }
                return found;
            }
            set {
                if (obj == null) {
                    if (array != null || this.value != null) {
                        throw new InvalidOperationException("JsonData is not an object");
                    }
                    obj = new OrderedDictionary<string, JsonData>();
                }
                obj[key] = value;
            }
        }

        public JsonData this[int index] {
            get {
                if (array == null) {
                    throw new InvalidOperationException("JsonData is not an array");
                }
                return array[index];
            }
        }

        public int Count {
            get {
                if (array != null) {
                    return array.Count;
                }
                if (obj != null) {
                    return obj.Count;
                }
                throw new InvalidOperationException("JsonData is neither an array nor an object");
            }
        }

        public static explicit operator int(JsonData data) {
            if (data != null && data.value is int) {
                return (int)data.value;
            }
            // A double is truncated here, so 2.7 gives 2; LitJson throws InvalidCastException for
            // any value that is not an int.
            if (data != null && data.value is double) {
                return (int)(double)data.value;
            }
            throw new InvalidCastException("JsonData is not a number");
        }

        public static explicit operator string(JsonData data) {
            if (data != null && data.value is string) {
                return (string)data.value;
            }
            throw new InvalidCastException("JsonData is not a string");
        }

        public static implicit operator JsonData(int value) {
            return Scalar(value);
        }
    }

    public class JsonMapper {

        public static JsonData ToObject(string json) {
            using (JsonDocument doc = JsonDocument.Parse(json)) {
                return Read(doc.RootElement);
            }
        }

        private static JsonData Read(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    JsonData o = JsonData.Object();
                    foreach (JsonProperty p in e.EnumerateObject()) {
                        o.obj[p.Name] = Read(p.Value);
                    }
                    return o;
                case JsonValueKind.Array:
                    JsonData a = JsonData.Array();
                    foreach (JsonElement item in e.EnumerateArray()) {
                        a.array.Add(Read(item));
                    }
                    return a;
                case JsonValueKind.String:
                    return JsonData.Scalar(e.GetString());
                case JsonValueKind.Number:
                    int i;
                    // Integers outside the int range fall through to double here, whereas LitJson
                    // keeps them as long.
                    if (e.TryGetInt32(out i)) {
                        return JsonData.Scalar(i);
                    }
                    return JsonData.Scalar(e.GetDouble());
                case JsonValueKind.True:
                    return JsonData.Scalar(true);
                case JsonValueKind.False:
                    return JsonData.Scalar(false);
                default:
                    return JsonData.Scalar(null);
            }
        }

        public static string ToJson(object obj) {
            MemoryStream stream = new MemoryStream();
            JsonWriterOptions options = new JsonWriterOptions();
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options)) {
                Write(writer, obj);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static void Write(Utf8JsonWriter w, object obj) {
            JsonData d = obj as JsonData;
            if (d != null) {
                if (d.obj != null) {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, JsonData> p in d.obj) {
                        w.WritePropertyName(p.Key);
                        Write(w, p.Value);
                    }
                    w.WriteEndObject();
                } else if (d.array != null) {
                    Write(w, d.array);
                } else {
                    Write(w, d.value);
                }
            } else if (obj == null) {
                w.WriteNullValue();
            } else if (obj is string) {
                w.WriteStringValue((string)obj);
            } else if (obj is bool) {
                w.WriteBooleanValue((bool)obj);
            } else if (obj is int) {
                w.WriteNumberValue((int)obj);
            } else if (obj is long) {
                w.WriteNumberValue((long)obj);
            } else if (obj is float) {
                w.WriteNumberValue((float)obj);
            } else if (obj is double) {
                w.WriteNumberValue((double)obj);
            } else if (obj is IDictionary) {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)obj) {
                    w.WritePropertyName(Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture));
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
            } else if (obj is IList) {
                w.WriteStartArray();
                foreach (object item in (IList)obj) {
                    Write(w, item);
                }
                w.WriteEndArray();
            } else {
                // Any other type throws here, whereas LitJson's ToJson writes an arbitrary
                // object's public fields and properties by reflection.
                throw new NotSupportedException("JsonMapper.ToJson cannot write " + obj.GetType().FullName);
            }
        }
    }
}
