/*
 * Lets a loaded record receive a repository of type T after construction. DependentExtensions
 * makes this call.
 */
namespace GeneratedCommon
{
	/// <summary>読み込んだレコードにリポジトリを注入するためのインターフェイスです。</summary>
	public interface IDependent<T>
	{
		void SetRepository(T repository);
	}
}
