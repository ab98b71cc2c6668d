using UnityEngine;

namespace InGame
{
	/// <summary>Unity のオブジェクトを作る補助。</summary>
	public static class UnityUtils
	{
		/// <summary>resourcePath の UI のプレハブを parent の下に作ります。</summary>
		public static GameObject CreateUIView(string resourcePath, GameObject parent) =>
			Object.Instantiate(Resources.Load<GameObject>(resourcePath), parent == null ? null : parent.transform, false);
	}
}
