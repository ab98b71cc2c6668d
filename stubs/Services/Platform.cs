// Stand-ins for Unity's analytics, scene loading and Android bridge (services and a device this build has not).
namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled }

	/// <summary>Analytics are off: no event is sent.</summary>
	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName) => AnalyticsResult.AnalyticsDisabled;
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The build holds no scene besides the one the host makes, so loading one fails as in Unity.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) =>
			Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings.");
	}
}

namespace UnityEngine
{
	/// <summary>A Java object on Android; there is no Java runtime here, so calls are reported as unsupported.</summary>
	public class AndroidJavaObject : System.IDisposable
	{
		readonly string _className;

		public AndroidJavaObject(string className, params object[] args) => _className = className;

		public void Call(string methodName, params object[] args) =>
			Debug.LogWarning($"AndroidJavaObject {_className}.{methodName}: unsupported on this platform");

		public void Dispose()
		{
		}
	}
}
