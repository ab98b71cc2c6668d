/*
 * Contract for loading a resource of type T asynchronously by path.
 */
using System.Threading.Tasks;

namespace WelneLio.Resource
{
	/// <summary>相対パスで指定した資源を非同期に読み込みます。</summary>
	public interface IResourceProvider
	{
		Task<T> LoadAsync<T>(string path);
	}
}
