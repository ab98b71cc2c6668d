/*
 * Converts records to and from compact UTF-8 JSON through Newtonsoft's JToken tree. ToToken maps
 * values by kind: enums become integers, dates and spans round-trip text, byte arrays Base64,
 * aliases their inner value, sequences arrays, and records objects keyed by registered field
 * names. FromToken reverses this according to the target type. Newtonsoft parse errors and
 * failures while reading into a type surface as JsonDeserializerException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GeneratedCommon.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeneratedCommon.Serialization.Json
{
	/// <summary>
	/// レコードを JSON (UTF-8) で読み書きします。フィールドは <see cref="TypeRepository"/> に登録された名前と
	/// <see cref="IRecordAccessor"/> / <see cref="IRecordNumberAccessor"/> で読み書きし、多態レコードは
	/// 派生型の識別子を <see cref="DiscriminatorName"/> に書きます。列挙型は数値、別名型はその値で書きます。
	/// </summary>
	public class JsonSerializerFactory : ISerializerFactory
	{
		public const string DiscriminatorName = "$type";
		static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

		public void Serialize<T>(T value, Stream stream)
		{
			var bytes = SerializeToBytes(value);
			stream.Write(bytes, 0, bytes.Length);
		}

		public byte[] SerializeToBytes<T>(T value) => Utf8.GetBytes(SerializeToString(value));

		public string SerializeToString<T>(T value) => ToToken(value).ToString(Formatting.None);

		public T Deserialize<T>(Stream stream)
		{
			// leaveOpen is true, so the caller's stream stays open. A byte-order mark at the start
			// is detected and skipped.
			using (var reader = new StreamReader(stream, Utf8, true, 4096, true))
				return DeserializeFromString<T>(reader.ReadToEnd());
		}

		public T DeserializeFromBytes<T>(byte[] bytes) => DeserializeFromString<T>(Utf8.GetString(bytes));

		public T DeserializeFromString<T>(string text) => (T)Read(Parse(text), typeof(T));

		public IDeserializer GetDeserializer(ArraySegment<byte> bytes) => new Deserializer(this, Parse(Utf8.GetString(bytes.Array, bytes.Offset, bytes.Count)));

		static JToken Parse(string text)
		{
			try
			{
				// DateParseHandling.None keeps date-like strings as strings so that FromToken
				// parses them itself. Non-integer numbers are read as double.
				using (var reader = new JsonTextReader(new StringReader(text)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
					return JToken.ReadFrom(reader);
			}
			catch (JsonException e)
			{
				throw new JsonDeserializerException(e.Message, e);
			}
		}

		object Read(JToken token, Type type)
		{
			try
			{
				// A JsonDeserializerException passes through unchanged. Any other exception is
				// wrapped with the token's path and the target type's name.
				return FromToken(token, type);
			}
			catch (Exception e) when (!(e is JsonDeserializerException))
			{
				throw new JsonDeserializerException($"{token?.Path}: cannot read {type.Name}: {e.Message}", e);
			}
		}

		static JToken ToToken(object value)
		{
			switch (value)
			{
				case null: return JValue.CreateNull();
				// Strings must match before the IEnumerable case, because a string enumerates as
				// chars and would become an array.
				case string s: return new JValue(s);
				// Enums are written as integers, not names, so reading needs a numeric token.
				case Enum e: return new JValue(Convert.ToInt64(e, CultureInfo.InvariantCulture));
				case DateTimeOffset d: return new JValue(d.ToString("o", CultureInfo.InvariantCulture));
				case DateTime d: return new JValue(d.ToString("o", CultureInfo.InvariantCulture));
				case TimeSpan t: return new JValue(t.ToString("c", CultureInfo.InvariantCulture));
				// Matched before IEnumerable so that a byte array becomes one Base64 string, not
				// an array of numbers.
				case byte[] b: return new JValue(Convert.ToBase64String(b));
				case ITypeAlias a: return ToToken(a.Value);
				case IEnumerable list: return new JArray(list.Cast<object>().Select(ToToken));
			}
			// Types such as decimal or Guid are not primitive, so they reach the record lookup and
			// throw JsonSerializationException.
			if (value.GetType().IsPrimitive)
				return new JValue(value);
			var info = TypeRepository.Get(value.GetType()) ?? throw new JsonSerializationException($"{value.GetType()} is not a record");
			var obj = new JObject();
			// Only a derived type that has a discriminator gets the "$type" member, written ahead
			// of its fields.
			if (info is MergedChildTypeInfo child && child.Discriminator.HasValue)
				obj[DiscriminatorName] = child.Discriminator.Value;
			var accessor = info.GetAccessor(value);
			// Number fields take the unboxed path when the accessor supports it. Otherwise each
			// field goes through Get and the general ToToken.
			foreach (var field in info.Fields)
				obj[field.Name] = field.IsNumber && accessor is IRecordNumberAccessor numbers ? ToToken(numbers.GetNumber(field.Index)) : ToToken(accessor.Get(field.Index));
			return obj;
		}

		static JToken ToToken(Number number) => number.Kind switch
		{
			Number.NumberKind.Integer => new JValue((long)number),
			Number.NumberKind.Float => new JValue((double)number),
			Number.NumberKind.Boolean => new JValue((bool)number),
			_ => JValue.CreateNull(),
		};

		/// <summary>
		/// Integer, float and boolean tokens become Numbers and null becomes default(Number).
		/// Strings, arrays and objects throw with the token path.
		/// </summary>
		static Number ToNumber(JToken token) => token.Type switch
		{
			JTokenType.Integer => (long)token,
			JTokenType.Float => (double)token,
			JTokenType.Boolean => (bool)token,
			JTokenType.Null => default,
			_ => throw new JsonSerializationException($"{token.Path}: a number was expected"),
		};

		object FromToken(JToken token, Type type)
		{
			var underlying = Nullable.GetUnderlyingType(type);
			// A missing or null token gives the default for a non-nullable value type (0 for int)
			// and null for reference and nullable types.
			if (token == null || token.Type == JTokenType.Null)
				return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
			type = underlying ?? type;

			if (type == typeof(string) || type == typeof(object))
				return (string)token;
			// Reads from a numeric token. A non-numeric string throws when cast to long.
			if (type.IsEnum)
				return Enum.ToObject(type, (long)token);
			// Convert.ChangeType narrows the JSON value to the field's type, for example 3 to
			// byte, and throws OverflowException for 300.
			if (type.IsPrimitive)
				return Convert.ChangeType(((JValue)token).Value, type, CultureInfo.InvariantCulture);
			if (type == typeof(DateTimeOffset))
				return DateTimeOffset.Parse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if (type == typeof(DateTime))
				return DateTime.Parse((string)token, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if (type == typeof(TimeSpan))
				return TimeSpan.ParseExact((string)token, "c", CultureInfo.InvariantCulture);
			if (type == typeof(byte[]))
				return Convert.FromBase64String((string)token);
			// The array is sized from the JSON array and filled element by element. A token that
			// is not an array throws InvalidCastException.
			if (type.IsArray)
			{
				var items = (JArray)token;
				var array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (var i = 0; i < items.Count; i++)
					array.SetValue(FromToken(items[i], type.GetElementType()), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (JArray)token)
					list.Add(FromToken(item, type.GetGenericArguments()[0]));
				return list;
			}
			if (typeof(ITypeAlias).IsAssignableFrom(type))
			{
				// Built through the first constructor with one parameter, which is given the token
				// converted to that parameter's type. If no such constructor exists, First throws.
				var ctor = type.GetConstructors().First(x => x.GetParameters().Length == 1);
				return ctor.Invoke(new[] { FromToken(token, ctor.GetParameters()[0].ParameterType) });
			}

			var info = TypeRepository.Get(type) ?? throw new JsonSerializationException($"{type} is not a record");
			var obj = (JObject)token;
			// The base is not instantiated itself. The "$type" value picks the derived
			// description; for example, {"$type":2} selects the child whose Discriminator is 2.
			if (info is MergedBaseTypeInfo polymorphic)
			{
				var discriminator = obj[DiscriminatorName] ?? throw new JsonSerializationException($"{token.Path}: {DiscriminatorName} is missing for {type.Name}");
				info = polymorphic.GetChild((int)discriminator) ?? throw new JsonSerializationException($"{token.Path}: {type.Name} has no type {discriminator}");
			}
			var instance = ((ComplexTypeInfo)info).Factory();
			var accessor = info.GetAccessor(instance);
			foreach (var field in info.Fields)
			{
				var value = obj[field.Name];
				// A field absent from the JSON keeps whatever value the factory set.
				if (value == null)
					continue;
				if (field.IsNumber && accessor is IRecordNumberAccessor numbers)
					numbers.SetNumber(field.Index, ToNumber(value));
				else
					accessor.Set(field.Index, FromToken(value, field.Type));
			}
			return instance;
		}

		sealed class Deserializer : IDeserializer
		{
			readonly JsonSerializerFactory _factory;
			readonly JToken _token;

			public Deserializer(JsonSerializerFactory factory, JToken token)
			{
				_factory = factory;
				_token = token;
			}

			/// <summary>
			/// Each call reads the already parsed tree, so one payload can be read as several
			/// types.
			/// </summary>
			public object Deserialize(Type type) => _factory.Read(_token, type);

			public void Dispose()
			{
			}
		}
	}

	/// <summary>JSON を読めなかったときの例外です。</summary>
	public class JsonDeserializerException : Exception
	{
		public JsonDeserializerException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class JsonIdAttribute : Attribute
	{
		public string Name { get; }
		public JsonIdAttribute(string name) => Name = name;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class JsonFormatGenerationAttribute : Attribute
	{
	}
}
