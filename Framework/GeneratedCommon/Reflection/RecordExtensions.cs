/*
 * Copies a record through a JSON round trip using one shared serializer. Only fields registered in
 * TypeRepository are copied.
 */
using GeneratedCommon.Serialization.Json;

namespace GeneratedCommon.Reflection
{
	public static class RecordExtensions
	{
		static readonly JsonSerializerFactory _serializer = new JsonSerializerFactory();

		/// <summary>レコードを登録されたフィールドごと複製します。</summary>
		public static T DeepClone<T>(this T record) => _serializer.DeserializeFromBytes<T>(_serializer.SerializeToBytes(record));
	}
}
