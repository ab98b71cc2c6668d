/*
 * Loads the build number from a text resource on the first call and caches the trimmed text for
 * every later call.
 */
using UnityEngine;

namespace BrateVo.DotRike
{
	/// <summary>
	/// ビルド番号 (ビルド時にリソース "BuildNumber" に書き込まれる番号) を返します。
	/// </summary>
	public static class BuildNumber
	{
		const string ResourcePath = "BuildNumber";

		static string _buildNumber;

		/// <summary>
		/// ビルド番号。リソースがなければ "0"。
		/// </summary>
		public static string GetBuildNumber()
		{
			if (_buildNumber == null)
			{
				var asset = Resources.Load<TextAsset>(ResourcePath);
				var text = asset == null ? null : asset.text;
				// A missing or blank resource becomes "0", and that value is cached too, so the
				// load is never retried.
				_buildNumber = string.IsNullOrWhiteSpace(text) ? "0" : text.Trim();
			}
			return _buildNumber;
		}
	}
}
