/*
 * Loads assets by path with Unity's Resources.Load and Resources.LoadAll.
 */
using UnityEngine;

/// <summary>アセットバンドルの資源をパスで読みます (このクライアントでは Resources に入れてあります)。</summary>
public static class AssetBundleAssetLoader
{
	public static T Load<T>(string path) where T : Object => Resources.Load<T>(path);

	public static T[] LoadAll<T>(string path) where T : Object => Resources.LoadAll<T>(path);
}
