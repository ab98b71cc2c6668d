/*
 * Loads assets synchronously with Resources.Load under an optional root; for example, root "Audio"
 * and path "Bgm/Title" give "Audio/Bgm/Title". It returns an already completed task that holds
 * either the asset or a ResourceLoaderException.
 */
using System.Threading.Tasks;
using UnityEngine;
using WelneLio.Loader;

namespace WelneLio.Resource
{
	/// <summary>ゲームのアセットを <see cref="RootPath"/> 以下のパスで読み込みます。無ければ <see cref="ResourceLoaderException"/>。</summary>
	public class AssetBundleResourceProvider : IResourceProvider
	{
		public string RootPath { get; set; }

		public Task<T> LoadAsync<T>(string path)
		{
			var fullPath = string.IsNullOrEmpty(RootPath) ? path : RootPath + "/" + path;
			var asset = Resources.Load(fullPath, typeof(T));
			return asset != null
				? Task.FromResult((T)(object)asset)
				: Task.FromException<T>(new ResourceLoaderException(fullPath));
		}
	}
}
