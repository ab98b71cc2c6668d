/*
 * Serializer contract offering the same round trip over streams, byte arrays and strings.
 * GetDeserializer wraps one encoded payload, so the target type is chosen later, when Deserialize
 * is called.
 */
using System;
using System.IO;

namespace GeneratedCommon.Serialization
{
	/// <summary>レコードのシリアライザーです。</summary>
	public interface ISerializerFactory
	{
		void Serialize<T>(T value, Stream stream);
		byte[] SerializeToBytes<T>(T value);
		string SerializeToString<T>(T value);
		T Deserialize<T>(Stream stream);
		T DeserializeFromBytes<T>(byte[] bytes);
		T DeserializeFromString<T>(string text);
		IDeserializer GetDeserializer(ArraySegment<byte> bytes);
	}

	/// <summary>1 つのデータから型を指定して読み出します。</summary>
	public interface IDeserializer : IDisposable
	{
		object Deserialize(Type type);
	}
}
