/*
 * Writes text to the system clipboard through Unity's GUIUtility and replaces null with an empty
 * string.
 */
using UnityEngine;

namespace BrateVo.DotRike
{
	/// <summary>
	/// 文字列を端末のクリップボードにコピーします。
	/// </summary>
	public class ClipboardController : IClipboardController
	{
		public void CopyToClipboard(string text)
		{
			GUIUtility.systemCopyBuffer = text ?? string.Empty;
		}
	}
}
