/*
 * Two plain enums; as the zero value, the first member of each is the default.
 */
namespace BrateVo.Drama.PrimitiveTypes
{
	/// <summary>横方向の配置です。</summary>
	public enum HorizontalAlignment
	{
		Left,
		Center,
		Right,
	}

	/// <summary>縦方向の配置です。</summary>
	public enum VerticalAlignment
	{
		Top,
		Middle,
		Bottom,
	}
}
