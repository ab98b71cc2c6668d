// Stand-in for the Unity engine: how the host feeds a game pad's buttons and axes to UnityEngine.Input.
using UnityEngine;

namespace UnityStandIn
{
	public static class HostInput
	{
		/// <summary>Connects a game pad under this name (the game looks for one when it starts), or none with null.</summary>
		public static void Connect(string joystickName) => Input.joystickName = joystickName;

		/// <summary>Presses a button: down in the next frame, up in the frame after.</summary>
		public static void Tap(string buttonName) => Input.pressed.Add(buttonName);

		public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;
	}
}
