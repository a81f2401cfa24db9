/*
 * Central JSON helpers over Newtonsoft.Json, most of them routed through shared static settings.
 * The default settings skip reference loops, write dates in one fixed ISO-like pattern, convert
 * dates to local time, and drop members marked with the nested Ignore attribute through the custom
 * contract resolver. A second settings object embeds .NET type names so Clone can rebuild objects
 * of their concrete types. Token-based deserialization reuses one lazily created serializer and
 * turns any failure into a logged null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Core.Common
{
    public static class JSON
    {
        /// <summary>
        /// Writes dates as year-month-day T hour:minute:second, then a literal .000 in place of
        /// milliseconds, a space and the UTC offset; the invariant culture keeps the output
        /// independent of the machine locale.
        /// </summary>
        private static readonly IsoDateTimeConverter dateTimeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-ddTHH:mm:ss.000 zzz", Culture = CultureInfo.InvariantCulture };

        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ContractResolver = new ShouldSerializeContractResolver(),
            Converters = new List<JsonConverter> { dateTimeConverter },
            DateTimeZoneHandling = DateTimeZoneHandling.Local,
        };


        /// <summary>
        /// Adds type names to every object so Clone round-trips concrete types; unlike jsonSettings
        /// it sets no reference loop or time zone handling, so the library defaults apply.
        /// </summary>
        private static readonly JsonSerializerSettings jsonTypeSettings = new JsonSerializerSettings
        {
            ContractResolver = new ShouldSerializeContractResolver(),
            Converters = new List<JsonConverter> { dateTimeConverter },
            TypeNameHandling = TypeNameHandling.Objects
        };

        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data, JSON.jsonSettings);
        }

        /// <summary>
        /// Builds fresh settings on each call that match jsonSettings, except that the caller's
        /// date converter replaces the shared one.
        /// </summary>
        public static string Serialize(object data, IsoDateTimeConverter converter)
        {
            var settings = new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ContractResolver = new ShouldSerializeContractResolver(),
                Converters = new List<JsonConverter> { converter },
                DateTimeZoneHandling = DateTimeZoneHandling.Local
            };

            return JsonConvert.SerializeObject(data, settings);
        }

        /// <summary>
        /// With no target type the result is the library's generic token form, such as a JObject
        /// for an object literal.
        /// </summary>
        public static object Deserialize(string data)
        {
            return JsonConvert.DeserializeObject(data, JSON.jsonSettings);
        }

        /// <summary>
        /// Round-trips through text: data.ToString() yields JSON for a JToken or the string itself,
        /// which is then parsed as T; a null data throws, and so does a JSON null cast to a value
        /// type T.
        /// </summary>
        public static T Deserialize<T>(object data)
        {
            return (T)Deserialize(data.ToString(), typeof(T));
        }

        public static JObject Parse(string data)
        {
            return JObject.Parse(data);
        }
        public static object Deserialize(string data, Type t)
        {
            return JsonConvert.DeserializeObject(data, t, JSON.jsonSettings);
        }
        static JsonSerializer serializer;

        /// <summary>
        /// Expects data to be a JToken: a null returns null, and any other object or any conversion
        /// error is caught, logged under a fixed tag, and also returns null, so callers cannot tell
        /// a failure from empty input.
        /// </summary>
        public static object Deserialize(object data, Type t)
        {
            try
            {
                if (serializer == null)
                {
                    serializer = JsonSerializer.Create(jsonSettings);
                }
                object ret = null;
                if (data == null)
                {
                    return ret;
                }

                using (JTokenReader reader = new JTokenReader((JToken)data))
                {
                    ret = serializer.Deserialize(reader, t);
                }

                return ret;
            }
            catch (Exception ex)
            {
                Logger.LogException("Taxi.History.Load", ex);
                return null;
            }
        }

        /// <summary>
        /// Сериализация объекта с сохранением информации о типе. Удобно при сохранении структур, содержащих объекты различных типов.
        /// Свойства с атрибутом JSON.Ignore не сохраняются.
        /// </summary>
        /// <param name="obj">Объект, подлежащий сериализации</param>
        /// <returns></returns>
        public static object Clone(object obj)
        {
            // Deep copy by round trip; the result is typed object, so callers cast it back.
            return JsonConvert.DeserializeObject(JsonConvert.SerializeObject(obj, JSON.jsonTypeSettings), JSON.jsonTypeSettings);
        }

        /// <summary>
        /// Свойство с этим атрибутом не будет сохранено при вызове JSON.Serialize
        /// </summary>
        [AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
        public sealed class Ignore : System.Attribute
        {
            /// <summary>
            /// Конструктор
            /// </summary>
            public Ignore()
            {
            }
        }

        /// <summary>
        /// Класс, свойства которого содержат атрибуты для сериализации/десериализации
        /// </summary>
        private class ShouldSerializeContractResolver : DefaultContractResolver
        {
            /// <summary>
            /// Создание свойств. Если свойство содержит атрибут JSON.Ignore, оно не будет сохранено при сериализации
            /// </summary>
            /// <param name="member"></param>
            /// <param name="memberSerialization"></param>
            /// <returns></returns>
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);

                // Inherited attributes are not looked up; a match sets Ignored, which makes the
                // library skip the member on reading as well as on writing.
                if (member.GetCustomAttributes(typeof(Ignore), false).Count() > 0)
                {
                    property.Ignored = true;
                }

                return property;
            }
        }
    }
}
