/*
 * Panel serves as a parent for message elements in the generator.
 */
namespace BrateVo.Drama
{
	/// <summary>追加する要素の種類です。</summary>
	public enum ElementType
	{
		Panel,
		Image,
		Message,
	}
}
