// Stand-in for the Everyplay SDK (a video-sharing service, closed in 2018): unsupported here, so the game never
// records or offers to share.
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	public static bool IsSupported() => false;

	public static bool IsRecordingSupported() => false;

	public static void SetMetadata(string key, object val)
	{
	}

	public static void StopRecording()
	{
	}

	public static void ShowSharingModal()
	{
	}

	public static void Show()
	{
	}
}
