/*
 * Lays out one message element per choice as a vertically centered stack inside Position. It then
 * emits a single reaction wait whose selection items tie each element to a procedure name, and
 * finally removes the elements. All instructions go to the shared context in order, so the choices
 * exist before the wait and disappear only after it.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama.Generator
{
	/// <summary>
	/// 分岐の選択肢です。選択肢ごとにメッセージ要素を領域の中に縦に並べて出し、選ばれた節を呼び出して、選択肢を片付けます。
	/// </summary>
	public class ConceptualBranch : ConceptualElement
	{
		const int ItemSpacing = 16;
		const int ItemPadding = 16;

		/// <summary>
		/// Keeps growing across calls so every choice element gets a unique name, e.g. Item0 and
		/// Item1, then Item2 on the next Branch.
		/// </summary>
		int _count;

		public Rectangle Position { get; }

		public int ZIndex { get; }

		public ConceptualBranch(string name, InstructionBuildingContext context, Rectangle position, int zIndex)
			: base(name, context)
		{
			Position = position;
			ZIndex = zIndex;
		}

		public void Branch(IEnumerable<BranchItem> items)
		{
			var list = items.ToArray();
			if (list.Length == 0)
				return;

			var width = Position.Width * 2 / 3;
			var heights = list.Select(x => x.FontSize * 2 + ItemPadding).ToArray();
			var total = heights.Sum() + ItemSpacing * (list.Length - 1);
			// Centers the stack. With a 1200x600 Position at 0,0 and two items of font size 24,
			// each height is 64 and the total is 144, so y is 228, width is 800 and x is 200.
			var y = Position.Y + (Position.Height - total) / 2;
			var x = Position.X + (Position.Width - width) / 2;

			var names = new string[list.Length];
			for (var i = 0; i < list.Length; i++)
			{
				var item = list[i];
				var name = names[i] = $"{Name}.Item{_count++}";
				AddElement(null, ElementType.Message, name, new Rectangle { X = x, Y = y, Width = width, Height = heights[i] }, ZIndex);
				AddInstruction(InstructionFactory.DialogFont(name, item.FontSize));
				if (item.TextColor != null)
					AddInstruction(InstructionFactory.DialogTextColor(name, item.TextColor));
				AddInstruction(InstructionFactory.DialogBackgroundImage(name, item.BackgroundImage));
				AddInstruction(InstructionFactory.DialogBackgroundColor(name, item.BackgroundColor));
				AddInstruction(InstructionFactory.DialogAlignment(name, HorizontalAlignment.Center, VerticalAlignment.Middle));
				AddInstruction(InstructionFactory.DialogMessage(name, item.Description ?? "", 0, 0));
				y += heights[i] + ItemSpacing;
			}

			// The lambda's index pairs each item with the element name built for it in the loop
			// above.
			AddInstruction(InstructionFactory.WaitReaction(list.Select((item, i) => (SelectionItem)new SelectionItemLoadProcedure
			{
				ElementName = names[i],
				ProcedureName = item.SectionIdentifier,
			})));
			foreach (var name in names)
				AddInstruction(InstructionFactory.RemoveElement(name));
			AddInstruction(InstructionFactory.LoadProcedure(null));
		}
	}
}
