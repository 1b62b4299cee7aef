// Replacement of LitJson's JsonMapper: the members the project calls, handing on to Newtonsoft.Json. Not LitJson's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace LitJson
{
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

	public class JsonMapper
	{
		static readonly ImporterConverter importers = new ImporterConverter();

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new MemberResolver(),
			Converters = { importers },
			DateParseHandling = DateParseHandling.None,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			Culture = CultureInfo.InvariantCulture
		};

		// JSON members go by name to public fields and properties of T; members T lacks are skipped.
		public static T ToObject<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		// Public fields and readable public properties, compact.
		public static string ToJson(object obj)
		{
			return JsonConvert.SerializeObject(obj, settings);
		}

		// From then on a JSON value of type TJson read into a TValue member goes through importer.
		public static void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer)
		{
			importers.Add(typeof(TJson), typeof(TValue), input => importer((TJson)input));
		}

		// As LitJson: a public property with any setter is written, a private setter too.
		class MemberResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				PropertyInfo info = member as PropertyInfo;
				if (info != null && info.GetSetMethod(true) != null)
					property.Writable = true;
				return property;
			}
		}

		// Applies registered importers. The JSON value is typed as LitJson reads it:
		// an integer is an int when it fits, else a long; a number with a fraction a double.
		class ImporterConverter : JsonConverter
		{
			readonly Dictionary<Type, Dictionary<Type, Func<object, object>>> table = new Dictionary<Type, Dictionary<Type, Func<object, object>>>();

			public void Add(Type json, Type value, Func<object, object> importer)
			{
				Dictionary<Type, Func<object, object>> byJson;
				if (!table.TryGetValue(value, out byJson))
				{
					byJson = new Dictionary<Type, Func<object, object>>();
					table[value] = byJson;
				}
				byJson[json] = importer;
			}

			public override bool CanWrite { get { return false; } }

			public override bool CanConvert(Type objectType)
			{
				return table.ContainsKey(Nullable.GetUnderlyingType(objectType) ?? objectType);
			}

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				JToken token = JToken.Load(reader);
				Type target = Nullable.GetUnderlyingType(objectType) ?? objectType;
				object value = JsonValue(token);
				Func<object, object> importer;
				if (value != null && table[target].TryGetValue(value.GetType(), out importer))
					return importer(value);
				return token.ToObject(objectType);
			}

			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
			{
				throw new NotSupportedException();
			}

			static object JsonValue(JToken token)
			{
				switch (token.Type)
				{
					case JTokenType.Integer:
						long l = token.Value<long>();
						if (l >= int.MinValue && l <= int.MaxValue)
							return (int)l;
						return l;
					case JTokenType.Float:
						return token.Value<double>();
					case JTokenType.String:
						return token.Value<string>();
					case JTokenType.Boolean:
						return token.Value<bool>();
				}
				return null;
			}
		}
	}
}
