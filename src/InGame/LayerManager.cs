/*
 * Lazily creates one scene object per layer name and caches it in a static dictionary shared by
 * all callers. GetLayer reuses a cached layer unless Unity has destroyed it, and in that case a
 * new one replaces it. DestroyAll destroys every cached layer and empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// ダンジョンの表示の層 (<see cref="LayerName"/> の名前のオブジェクト)。初めて求められたときに、層のプレハブ (なければ空のオブジェクト) から作ります。
	/// </summary>
	public static class LayerManager
	{
		static readonly Dictionary<string, GameObject> _layers = new Dictionary<string, GameObject>();

		/// <summary>name の層。</summary>
		public static GameObject GetLayer(string name)
		{
			if (_layers.TryGetValue(name, out var layer) && layer != null)
				return layer;
			layer = CreateLayer(name);
			_layers[name] = layer;
			return layer;
		}

		/// <summary>作った層をすべて壊します (ダンジョンを出るとき)。</summary>
		public static void DestroyAll()
		{
			foreach (var layer in _layers.Values)
			{
				if (layer != null)
					Object.Destroy(layer);
			}
			_layers.Clear();
		}

		static GameObject CreateLayer(string name)
		{
			var path = GetPrefabPath(name);
			// The four known names load their prefab, and any other name becomes an empty
			// GameObject; either way the object's name is then set to the requested key.
			var layer = path != null ? UnityUtils.Create(path) : new GameObject(name);
			layer.name = name;
			return layer;
		}

		static string GetPrefabPath(string name)
		{
			switch (name)
			{
				case LayerName.Map: return BundlePath.GetMapLayer();
				case LayerName.Minimap: return BundlePath.GetMinimapLayer();
				case LayerName.Spotlight: return BundlePath.GetSpotlightLayer();
				case LayerName.ItemLayer: return BundlePath.GetItemLayer();
				default: return null;
			}
		}
	}
}
