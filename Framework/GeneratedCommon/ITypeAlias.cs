/*
 * Marks a type that wraps one value of another type. JsonSerializerFactory writes the wrapped
 * Value in place of the wrapper.
 */
namespace GeneratedCommon
{
	/// <summary>別の型の値をそのまま表す型です。シリアライズ時は <see cref="Value"/> として書き出されます。</summary>
	public interface ITypeAlias
	{
		object Value { get; }
	}

	public interface ITypeAlias<T> : ITypeAlias
	{
		new T Value { get; }
	}
}
