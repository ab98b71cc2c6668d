/*
 * Creates a full-screen message element that starts transparent and hidden. Narrate clears the old
 * text, shows the element and fades it in. It then streams each message followed by a reaction
 * wait, and finally fades the element out and hides it. An empty message sequence still fades in
 * and out, with no reaction wait.
 */
using System.Collections.Generic;
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama.Generator
{
	/// <summary>画面全体を覆うナレーションです。メッセージ要素一つで、文章を一つずつ出しては反応を待ちます。</summary>
	public class ConceptualNarration : ConceptualElement
	{
		/// <summary>
		/// 30 keeps narration above portraits, which use 10 and 11.
		/// </summary>
		const int ZIndex = 30;
		const int TextMargin = 48;

		public ConceptualNarration(string name, InstructionBuildingContext context)
			: base(name, context)
		{
			AddElement(null, ElementType.Message, name, new Rectangle { X = 0, Y = 0, Width = context.Width, Height = context.Height }, ZIndex);
			AddInstruction(InstructionFactory.DialogMargin(name, TextMargin, TextMargin, TextMargin, TextMargin));
			AddInstruction(InstructionFactory.DialogTextColor(name, Color.White));
			AddInstruction(InstructionFactory.Opacity(name, 0));
			AddInstruction(InstructionFactory.Visibility(name, false));
		}

		public void SetFont(int fontSize) => AddInstruction(InstructionFactory.DialogFont(Name, fontSize));

		public void SetTextAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical) =>
			AddInstruction(InstructionFactory.DialogAlignment(Name, horizontal, vertical));

		/// <summary>背景の画像と色 (null なら変えません) を決めます。</summary>
		public void SetBackground(string image, Color color)
		{
			AddInstruction(InstructionFactory.DialogBackgroundImage(Name, image));
			if (color != null)
				AddInstruction(InstructionFactory.DialogBackgroundColor(Name, color));
		}

		/// <summary>ナレーションを fadeDuration ミリ秒で出し、文章を 1 文字 textDuration ミリ秒で一つずつ流して反応を待ち、消します。</summary>
		public void Narrate(IEnumerable<string> messages, int textDuration, int fadeDuration)
		{
			// Clearing before the element becomes visible stops the previous narration's last line
			// from showing during the fade-in.
			AddInstruction(InstructionFactory.DialogMessage(Name, "", 0, 0));
			AddInstruction(InstructionFactory.Visibility(Name, true));
			AddInstruction(InstructionFactory.Opacity(Name, 1, fadeDuration));
			foreach (var message in messages)
			{
				AddInstruction(InstructionFactory.DialogMessage(Name, message ?? "", 0, textDuration));
				AddInstruction(InstructionFactory.WaitReaction());
			}
			// Hidden only after the fade-out instruction, so the element stays invisible between
			// narrations.
			AddInstruction(InstructionFactory.Opacity(Name, 0, fadeDuration));
			AddInstruction(InstructionFactory.Visibility(Name, false));
		}
	}
}
