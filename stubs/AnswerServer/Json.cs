// Stand-in for the quiz game server's JSON layer: reads request fields, checks the request sign, writes {code, msg, data}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace AnswerServer
{
    /// <summary>One parsed request body, with its raw text kept for the sign check.</summary>
    internal class Request
    {
        public readonly string Raw;
        private readonly JsonElement root;

        public Request(string raw, JsonElement root)
        {
            Raw = raw;
            this.root = root;
        }

        /// <summary>A member as text: a string's value, a number's raw text, "" when absent.</summary>
        public string Str(string name)
        {
            if (!root.TryGetProperty(name, out JsonElement value))
            {
                return "";
            }
            switch (value.ValueKind)
            {
                case JsonValueKind.String: return value.GetString();
                case JsonValueKind.Null: return "";
                default: return value.GetRawText();
            }
        }

        public bool Has(string name)
        {
            return root.TryGetProperty(name, out _);
        }

        /// <summary>
        /// Mirrors MNetManager: sign = md5("channel=" + channel + "&amp;package_name=" + package_name + "&amp;device_id" + device_id
        /// + "&amp;timestamp" + timestamp + "&amp;body=" + body), where body is the JSON the client built before it appended
        /// "sign" as the last member. unBind signs the same text without the "&amp;body=..." part.
        /// </summary>
        public bool SignIsValid(bool withoutBody)
        {
            string sign = Str("sign");
            if (sign == "" || !Has("channel") || !Has("package_name") || !Has("device_id") || !Has("timestamp"))
            {
                return false;
            }
            string text = "channel=" + Str("channel") + "&package_name=" + Str("package_name") + "&device_id" + Str("device_id") + "&timestamp" + Str("timestamp");
            if (!withoutBody)
            {
                string member = ",\"sign\":\"" + sign + "\"";
                int at = Raw.LastIndexOf(member, StringComparison.Ordinal);
                if (at < 0)
                {
                    return false;
                }
                text += "&body=" + Raw.Remove(at, member.Length);
            }
            return Md5Hex(text) == sign;
        }

        public static string Md5Hex(string text)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
        }
    }

    /// <summary>Builds the reply text. Values: string, bool, int, double (always written with a decimal point), objects, lists.</summary>
    internal static class Reply
    {
        private static readonly JsonWriterOptions Options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>An object from name/value pairs, in order.</summary>
        public static Dictionary<string, object> Obj(params object[] pairs)
        {
            Dictionary<string, object> obj = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                obj.Add((string)pairs[i], pairs[i + 1]);
            }
            return obj;
        }

        public static string Ok(Dictionary<string, object> data)
        {
            return Text(0, "ok", data);
        }

        public static string Fail(int code, string msg)
        {
            return Text(code, msg, Obj());
        }

        private static string Text(int code, string msg, Dictionary<string, object> data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, Options))
                {
                    Write(writer, Obj("code", code, "msg", msg, "data", data));
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case string s: writer.WriteStringValue(s); break;
                case bool b: writer.WriteBooleanValue(b); break;
                case int i: writer.WriteNumberValue(i); break;
                // LitJson reads 1 as an int and the game only has a double->float importer, so keep the point.
                case double d: writer.WriteRawValue(d.ToString("0.0###", CultureInfo.InvariantCulture)); break;
                case Dictionary<string, object> obj:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> member in obj)
                    {
                        writer.WritePropertyName(member.Key);
                        Write(writer, member.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case IEnumerable list:
                    writer.WriteStartArray();
                    foreach (object item in list)
                    {
                        Write(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                default: throw new ArgumentException("no JSON form for " + value);
            }
        }
    }
}
