/*
 * Holds the JSON state of objects exchanged with the server's REST endpoint and builds the request
 * text for them. Every instance serializes through one shared settings object, built once in the
 * static constructor, that leaves out null and default-valued members. So an object with nothing
 * set writes as "{}", which is how Skip reports that there is nothing to send. Method picks the
 * HTTP verb from the IsRead and IsNew flags, and ToString wraps the JSON of new objects in a
 * parameters envelope. Update reads a server reply back into the same object.
 */
using Newtonsoft.Json;
using System;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PrinoZa
{
    public partial class ProjectConsumer
    {
        public class ClientObject
        {
            internal string Endpoint = null;
            internal bool IsNew = false;
            internal bool IsRead = false;

            public Metadata __metadata { get; set; }
            public Deferred __deferred { get; set; }


            /// <summary>
            /// IsRead is checked first, so an object flagged as both read and new still gives
            /// "GET". Otherwise new objects give "POST" and existing ones "PATCH".
            /// </summary>
            internal string Method
            {
                get
                {
                    if (IsRead)
                    {
                        return "GET";
                    }
                    else
                    {
                        if (IsNew)
                        {
                            return "POST";
                        }

                        return "PATCH";
                    }
                }
            }

            private string getJson(bool isParam)
            {
                string result = JsonConvert.SerializeObject(this, js);
                if (isParam)
                {
                    // For example, a body of {"Name":"A"} becomes {'parameters':{"Name":"A"}}.
                    result = "{'parameters':" + result + "}";
                }
                return result;
            }

            public void InitFromJson(string json)
            {
                // Only members present in the JSON are overwritten, and JSON members with no
                // matching property are ignored because of the shared settings.
                JsonConvert.PopulateObject(json, this, js);
            }
            public void Update(string json)
            {
                // The reply's payload is taken from its "d" member. An empty reply, a parse
                // failure or a reply without "d" leaves the object unchanged.
                if (json != string.Empty)
                {
                    try
                    {
                        JToken jT = JObject.Parse(json)["d"];
                        this.InitFromJson(jT.ToString());
                    }
                    catch
                    {
                    }
                }
            }
            public Boolean Skip()
            {
                // Because null and default values are omitted, "{}" means no member holds a
                // non-default value.
                return getJson(false) == "{}";
            }
            public override string ToString()
            {
                return getJson(IsNew);
            }
            public class TimespanConverter : JsonConverter
            {
                public override bool CanConvert(Type objectType)
                {
                    return objectType == typeof(TimeSpan);
                }
                public override bool CanRead
                {
                    get { return true; }
                }
                public override bool CanWrite
                {
                    get { return true; }
                }
                public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
                {
                    if (objectType != typeof(TimeSpan))
                    {
                        throw new ArgumentException();
                    }

                    string s = reader.Value as string;
                    if (s == null)
                    {
                        // A token that is not a string, such as a JSON null, reads as null.
                        return null;
                    }

                    return XmlConvert.ToTimeSpan(s);
                }
                public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
                {
                    TimeSpan s = (TimeSpan)value;
                    // TimeSpan.MinValue stands for a real zero. A zero TimeSpan equals the
                    // default, so the Ignore setting would drop it, while MinValue is written and
                    // arrives as "PT0S".
                    if (s == TimeSpan.MinValue)
                    {
                        s = TimeSpan.Zero;
                    }

                    writer.WriteValue(XmlConvert.ToString(s));
                }
            }

            static internal JsonSerializerSettings js;
            /// <summary>
            /// Runs once before the first use of js, so every serialize and populate call above
            /// shares these settings.
            /// </summary>
            static ClientObject()
            {
                js = new JsonSerializerSettings();
                js.DefaultValueHandling = DefaultValueHandling.Ignore;
                js.NullValueHandling = NullValueHandling.Ignore;
                js.MissingMemberHandling = MissingMemberHandling.Ignore;
                js.Converters.Add(new TimespanConverter());
            }
        }
        public abstract class ClientCollection
        {
            public Deferred __deferred { get; set; }

            public abstract void Update(string json);
        }
        public class Metadata
        {
            public string id { get; set; }
            public string uri { get; set; }
            public string type { get; set; }
        }
    }
}
