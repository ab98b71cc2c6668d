// Stand-in for the Unity engine (UnityEngine.GUIUtility): the system clipboard, held in memory (this process only).
namespace UnityEngine
{
	public static class GUIUtility
	{
		/// <summary>The text on the clipboard.</summary>
		public static string systemCopyBuffer { get; set; } = string.Empty;
	}
}
