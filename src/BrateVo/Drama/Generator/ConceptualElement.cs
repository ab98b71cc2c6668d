/*
 * Base for generator parts. Every method turns an operation into instructions appended to the
 * shared InstructionBuildingContext, so the call order is the playback order.
 */
namespace BrateVo.Drama.Generator
{
	/// <summary>
	/// 場面の上の概念的な部品 (立ち絵、メッセージウィンドウ…) です。操作は命令に変えて文脈に加えます。
	/// 部品を作ると、その要素を場面に加える命令が初期化の命令列に入ります。
	/// </summary>
	public abstract class ConceptualElement
	{
		/// <summary>場面の要素の名前です。</summary>
		public string Name { get; }

		/// <summary>
		/// Shared among parts given the same context, so their instructions interleave in call
		/// order.
		/// </summary>
		protected InstructionBuildingContext Context { get; }

		protected ConceptualElement(string name, InstructionBuildingContext context)
		{
			Name = name;
			Context = context;
		}

		protected void AddInstruction(Instruction instruction) => Context.AddInstruction(instruction);

		/// <summary>要素を揺らします。</summary>
		public void Shake(double distance, bool isWaitReactionAfterEffect = false, int duration = 0)
		{
			AddInstruction(InstructionFactory.Shake(Name, distance, duration));
			// Appends a reaction wait only when asked; otherwise the next instruction follows
			// directly.
			if (isWaitReactionAfterEffect)
				AddInstruction(InstructionFactory.WaitReaction());
		}

		/// <summary>要素の不透明度を変えます。</summary>
		public void Fade(double opacity, bool isWaitReactionAfterEffect = false, int duration = 0)
		{
			AddInstruction(InstructionFactory.Fade(Name, opacity, duration));
			if (isWaitReactionAfterEffect)
				AddInstruction(InstructionFactory.WaitReaction());
		}

		/// <summary>要素を場面に加え、位置と大きさと重なり順を決める命令を加えます。</summary>
		protected void AddElement(string parentName, ElementType type, string name, Rectangle position, int zIndex)
		{
			// The addition must come first, because the position, size and order instructions
			// refer to the element by name.
			AddInstruction(InstructionFactory.AddElement(parentName, type, name));
			AddInstruction(InstructionFactory.Position(name, position.X, position.Y));
			AddInstruction(InstructionFactory.Size(name, position.Width, position.Height));
			AddInstruction(InstructionFactory.Order(name, zIndex));
		}
	}
}
