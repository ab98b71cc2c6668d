// Stand-in for the Unity engine (UnityEngine): art assets. Nothing is drawn; an asset is known by its name.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object
	{
	}

	public class Mesh : Object
	{
	}

	public enum TextAlignment
	{
		Left,
		Center,
		Right,
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight,
	}
}
