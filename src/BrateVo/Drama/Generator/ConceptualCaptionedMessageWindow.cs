/*
 * Builds a panel holding a full-size text message element and a caption message element placed
 * just above its top edge; the constructor creates both hidden. The setters only append styling
 * instructions for the text or the caption. Show makes the panel visible and shows or hides the
 * caption depending on whether a speaker name is given. It then starts any voice without waiting,
 * streams the text and waits for the user's reaction.
 */
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama.Generator
{
	/// <summary>
	/// 名札付きのメッセージウィンドウです。パネル (Name) の中に本文 (Name.Text) と名札 (Name.Caption) のメッセージ要素を持ちます。
	/// 文章を出すとウィンドウを表示し、文章を流し終えたら利用者の反応を待ちます。
	/// </summary>
	public class ConceptualCaptionedMessageWindow : ConceptualElement
	{
		const int TextMargin = 24;

		public string TextName => Name + ".Text";

		public string CaptionName => Name + ".Caption";

		public Rectangle Position { get; }

		public ConceptualCaptionedMessageWindow(string name, InstructionBuildingContext context, Rectangle position, int zIndex)
			: base(name, context)
		{
			Position = position;
			AddElement(null, ElementType.Panel, name, position, zIndex);
			AddInstruction(InstructionFactory.Visibility(name, false));

			// Same size as the panel, placed at the panel's origin.
			AddElement(name, ElementType.Message, TextName, new Rectangle { X = 0, Y = 0, Width = position.Width, Height = position.Height }, 0);
			AddInstruction(InstructionFactory.DialogMargin(TextName, TextMargin, TextMargin, TextMargin, TextMargin));

			// The caption sits above the panel: for a 200-high window it is 50 high at Y -50 and
			// one third of the width, and z 1 keeps it over the text.
			var captionHeight = position.Height / 4;
			AddElement(name, ElementType.Message, CaptionName, new Rectangle { X = 0, Y = -captionHeight, Width = position.Width / 3, Height = captionHeight }, 1);
			AddInstruction(InstructionFactory.DialogAlignment(CaptionName, HorizontalAlignment.Center, VerticalAlignment.Middle));
			AddInstruction(InstructionFactory.Visibility(CaptionName, false));
		}

		public void SetFont(int fontSize) => AddInstruction(InstructionFactory.DialogFont(TextName, fontSize));

		public void SetCaptionFont(int fontSize) => AddInstruction(InstructionFactory.DialogFont(CaptionName, fontSize));

		public void SetBackground(string image, Color color)
		{
			AddInstruction(InstructionFactory.DialogBackgroundImage(TextName, image));
			AddInstruction(InstructionFactory.DialogBackgroundColor(TextName, color));
		}

		public void SetCaptionBackground(string image, Color color)
		{
			AddInstruction(InstructionFactory.DialogBackgroundImage(CaptionName, image));
			AddInstruction(InstructionFactory.DialogBackgroundColor(CaptionName, color));
		}

		public void SetTextAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical) =>
			AddInstruction(InstructionFactory.DialogAlignment(TextName, horizontal, vertical));

		public void SetVisibility(bool isVisible) => AddInstruction(InstructionFactory.Visibility(Name, isVisible));

		/// <summary>話し手 name の文章 message を 1 文字 duration ミリ秒で流し、声 voiceName を鳴らし、反応を待ちます。</summary>
		public void Show(string name, string message, int duration, string voiceName)
		{
			AddInstruction(InstructionFactory.Visibility(Name, true));
			// An empty or null speaker hides the caption left over from a previous line.
			if (string.IsNullOrEmpty(name))
			{
				AddInstruction(InstructionFactory.Visibility(CaptionName, false));
			}
			else
			{
				AddInstruction(InstructionFactory.DialogMessage(CaptionName, name, 0, 0));
				AddInstruction(InstructionFactory.Visibility(CaptionName, true));
			}
			if (!string.IsNullOrEmpty(voiceName))
				AddInstruction(InstructionFactory.Async(InstructionFactory.PlaySound($"Voices/{voiceName}", null, null, 0)));
			// Null text is shown as empty, and the reaction wait after it pauses until the user
			// responds.
			AddInstruction(InstructionFactory.DialogMessage(TextName, message ?? "", 0, duration));
			AddInstruction(InstructionFactory.WaitReaction());
		}
	}
}
