// Stand-in for the Unity engine: where the host keeps the game's data (Application.dataPath) and saves
// (Application.persistentDataPath).
using UnityEngine;

namespace UnityStandIn
{
	public static class HostPaths
	{
		public static void Set(string dataPath, string persistentDataPath)
		{
			Application.dataPath = dataPath;
			Application.persistentDataPath = persistentDataPath;
		}
	}
}
