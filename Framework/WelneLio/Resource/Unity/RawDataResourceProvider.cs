/*
 * Wraps another resource provider: a byte[] or string request loads the TextAsset at that path
 * from the inner provider and returns its bytes or text, and any other type passes straight
 * through.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace WelneLio.Resource.Unity
{
	/// <summary>データファイル (<see cref="TextAsset"/>) をバイト列や文字列として読み込みます。</summary>
	public class RawDataResourceProvider : IResourceProvider
	{
		readonly IResourceProvider _inner;

		public RawDataResourceProvider(IResourceProvider inner) => _inner = inner;

		public async Task<T> LoadAsync<T>(string path)
		{
			if (typeof(T) == typeof(byte[]))
				return (T)(object)(await _inner.LoadAsync<TextAsset>(path)).bytes;
			if (typeof(T) == typeof(string))
				return (T)(object)(await _inner.LoadAsync<TextAsset>(path)).text;
			return await _inner.LoadAsync<T>(path);
		}
	}
}
