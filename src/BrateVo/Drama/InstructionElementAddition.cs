/*
 * Only creates the element; ConceptualElement.AddElement follows it with position, size and order
 * instructions.
 */
namespace BrateVo.Drama
{
	/// <summary>要素を追加する命令です。ParentName が null ならルートに追加します。</summary>
	public class InstructionElementAddition : Instruction
	{
		public string ParentName { get; set; }

		public ElementType ElementType { get; set; }

		public string Name { get; set; }
	}
}
