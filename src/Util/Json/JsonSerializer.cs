using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace EnterpriseDT.Util.Json
{
	/// <summary>
	/// Layout of serialized JSON.
	/// </summary>
	public enum JsonFormat
	{
		Compact,
		Pretty
	}

	/// <summary>
	/// Reads JSON into dynamic objects (ordered ExpandoObjects, lists and plain values) and writes
	/// objects, dictionaries, lists and anonymous types as JSON.
	/// </summary>
	public static class JsonSerializer
	{
		/// <summary>
		/// Parses JSON text: an object gives an ExpandoObject with its keys in file order, an array a
		/// List&lt;object&gt;, a number a long or double, and strings, bools and null as they are.
		/// </summary>
		public static object DeserializeDynamic(string json)
		{
			var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using (JsonDocument doc = JsonDocument.Parse(json, options))
			{
				return ToDynamic(doc.RootElement);
			}
		}

		private static object ToDynamic(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					IDictionary<string, object> obj = new ExpandoObject();
					foreach (JsonProperty property in element.EnumerateObject())
						obj[property.Name] = ToDynamic(property.Value);
					return obj;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(ToDynamic(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long l;
					if (element.TryGetInt64(out l))
						return l;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string SerializeObject(object value)
		{
			return SerializeObject(value, JsonFormat.Compact);
		}

		public static string SerializeObject(object value, JsonFormat format)
		{
			using (var stream = new MemoryStream())
			{
				using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions
				{
					Indented = format == JsonFormat.Pretty,
					Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
				}))
				{
					Write(writer, value, 0);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static void Write(Utf8JsonWriter writer, object value, int depth)
		{
			if (depth > 64)
			{
				writer.WriteNullValue();
				return;
			}
			switch (value)
			{
				case null:
					writer.WriteNullValue();
					return;
				case string s:
					writer.WriteStringValue(s);
					return;
				case bool b:
					writer.WriteBooleanValue(b);
					return;
				case char c:
					writer.WriteStringValue(c.ToString());
					return;
				case Guid g:
					writer.WriteStringValue(g.ToString());
					return;
				case DateTime dt:
					writer.WriteStringValue(dt.ToString("o", CultureInfo.InvariantCulture));
					return;
				case Enum e:
					writer.WriteStringValue(e.ToString());
					return;
				case byte[] bytes:
					writer.WriteStringValue(Convert.ToBase64String(bytes));
					return;
				case double d:
					if (double.IsNaN(d) || double.IsInfinity(d))
						writer.WriteNullValue();
					else
						writer.WriteNumberValue(d);
					return;
				case float f:
					writer.WriteNumberValue(f);
					return;
				case decimal m:
					writer.WriteNumberValue(m);
					return;
				case IConvertible conv when IsInteger(value):
					writer.WriteNumberValue(conv.ToInt64(CultureInfo.InvariantCulture));
					return;
				case ulong ul:
					writer.WriteNumberValue(ul);
					return;
				case IDictionary<string, object> dict:
					writer.WriteStartObject();
					foreach (var pair in dict)
					{
						writer.WritePropertyName(pair.Key);
						Write(writer, pair.Value, depth + 1);
					}
					writer.WriteEndObject();
					return;
				case IDictionary dictionary:
					writer.WriteStartObject();
					foreach (DictionaryEntry entry in dictionary)
					{
						writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
						Write(writer, entry.Value, depth + 1);
					}
					writer.WriteEndObject();
					return;
				case IEnumerable enumerable:
					writer.WriteStartArray();
					foreach (object item in enumerable)
						Write(writer, item, depth + 1);
					writer.WriteEndArray();
					return;
			}

			// any other object: its public properties and fields
			writer.WriteStartObject();
			Type type = value.GetType();
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!property.CanRead || property.GetIndexParameters().Length > 0)
					continue;
				writer.WritePropertyName(GetJsonName(property));
				Write(writer, property.GetValue(value), depth + 1);
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				writer.WritePropertyName(GetJsonName(field));
				Write(writer, field.GetValue(value), depth + 1);
			}
			writer.WriteEndObject();
		}

		/// <summary>
		/// Reads JSON into a new T, setting its public properties by name (any case).
		/// </summary>
		public static T DeserializeObject<T>(string json)
		{
			return DeserializeObject<T>(json, null);
		}

		/// <summary>
		/// Reads JSON into a new T, setting its public properties by name; with a lower-camel-case
		/// strategy the JSON keys are the property names starting lower case.
		/// </summary>
		public static T DeserializeObject<T>(string json, PocoJsonSerializerStrategy strategy)
		{
			return System.Text.Json.JsonSerializer.Deserialize<T>(json, GetOptions(strategy));
		}

		/// <summary>
		/// Writes the object's public properties as JSON, named as the strategy says.
		/// </summary>
		public static string SerializeObject(object value, PocoJsonSerializerStrategy strategy)
		{
			if (value == null)
				return "null";
			return System.Text.Json.JsonSerializer.Serialize(value, value.GetType(), GetOptions(strategy));
		}

		private static JsonSerializerOptions GetOptions(PocoJsonSerializerStrategy strategy)
		{
			return new JsonSerializerOptions
			{
				PropertyNameCaseInsensitive = true,
				AllowTrailingCommas = true,
				ReadCommentHandling = JsonCommentHandling.Skip,
				PropertyNamingPolicy = strategy != null && strategy.LowerCamelCase ? JsonNamingPolicy.CamelCase : null,
				Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
			};
		}

		/// <summary>The key of a member: its [JsonField] name, or else its own name.</summary>
		private static string GetJsonName(MemberInfo member)
		{
			JsonFieldAttribute field = member.GetCustomAttribute<JsonFieldAttribute>();
			return field != null ? field.Name : member.Name;
		}

		private static bool IsInteger(object value)
		{
			return value is int || value is long || value is short || value is byte || value is sbyte
				|| value is ushort || value is uint;
		}
	}
}
