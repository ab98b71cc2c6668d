namespace GeneratedCommon.Serialization.Json
{
	/// <summary>
	/// レコードを JSON の文字列にする拡張 (JsonSerializerFactory と同じ形式)。
	/// </summary>
	public static class JsonExtensions
	{
		public static string ToJson<T>(this T value)
		{
			return new JsonSerializerFactory().SerializeToString(value);
		}
	}
}
