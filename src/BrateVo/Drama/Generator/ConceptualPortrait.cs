/*
 * Uses a single image element for an actor, created transparent at z 10. Show first applies the
 * image, flip and expression through Display. It then reveals the element by fading, by sliding in
 * from the off-screen side chosen by Alignment, or at once. Hide mirrors this and afterwards
 * returns the element to Position. Focus and Unfocus only build instructions, which the caller
 * must add itself.
 */
using GeneratedCommon.Drama;

namespace BrateVo.Drama.Generator
{
	/// <summary>
	/// 役者の立ち絵です。画像要素一つで、表情はその状態 (アニメーターのトリガー) で切り替えます。
	/// 話している役者は Focused、他は Unfocused の状態にします。
	/// </summary>
	public class ConceptualPortrait : ConceptualElement
	{
		/// <summary>
		/// Focus raises the element to 11 and Unfocus returns it to 10.
		/// </summary>
		const int ZIndex = 10;

		public const string FocusedState = "Focused";
		public const string UnfocusedState = "Unfocused";

		public Rectangle Position { get; }

		public PortraitAlignment Alignment { get; }

		public ConceptualPortrait(string name, InstructionBuildingContext context, Rectangle position, PortraitAlignment alignment)
			: base(name, context)
		{
			Position = position;
			Alignment = alignment;
			AddElement(null, ElementType.Image, name, position, ZIndex);
			AddInstruction(InstructionFactory.Opacity(name, 0));
		}

		/// <summary>立ち絵を出します。</summary>
		public void Show(string portraitPath, string facialPath, SpriteEffects? effect, int duration, ActorAnimation animation)
		{
			Display(portraitPath, facialPath, effect);
			switch (animation)
			{
				case ActorAnimation.Fade:
					AddInstruction(InstructionFactory.Opacity(Name, 1, duration));
					break;
				case ActorAnimation.Slide:
					// Snaps off-screen while still transparent, becomes opaque there, then moves
					// back to Position over duration.
					var outside = OutsidePosition();
					AddInstruction(InstructionFactory.Position(Name, outside.X, outside.Y));
					AddInstruction(InstructionFactory.Opacity(Name, 1));
					AddInstruction(InstructionFactory.Position(Name, Position.X, Position.Y, duration));
					break;
				default:
					AddInstruction(InstructionFactory.Opacity(Name, 1));
					break;
			}
		}

		/// <summary>立ち絵を隠します。</summary>
		public void Hide(int duration, ActorAnimation animation)
		{
			switch (animation)
			{
				case ActorAnimation.Fade:
					AddInstruction(InstructionFactory.Opacity(Name, 0, duration));
					break;
				case ActorAnimation.Slide:
					var outside = OutsidePosition();
					AddInstruction(InstructionFactory.Position(Name, outside.X, outside.Y, duration));
					AddInstruction(InstructionFactory.Opacity(Name, 0));
					// Moved back after turning transparent, so the next Show starts from the
					// configured position.
					AddInstruction(InstructionFactory.Position(Name, Position.X, Position.Y));
					break;
				default:
					AddInstruction(InstructionFactory.Opacity(Name, 0));
					break;
			}
		}

		/// <summary>立ち絵の画像・表情・反転を変えます (出し入れはしません)。</summary>
		public void Display(string portraitPath, string facialPath, SpriteEffects? effect)
		{
			AddInstruction(InstructionFactory.ActorImage(Name, portraitPath));
			var flip = effect ?? 0;
			// A null effect counts as none and gives scale 1,1; FlipHorizontally alone gives -1,1,
			// which mirrors the image.
			var scaleX = (flip & SpriteEffects.FlipHorizontally) != 0 ? -1 : 1;
			var scaleY = (flip & SpriteEffects.FlipVertically) != 0 ? -1 : 1;
			AddInstruction(InstructionFactory.Scale(Name, scaleX, scaleY));
			// A null expression leaves the current animator state unchanged.
			if (facialPath != null)
				AddInstruction(InstructionFactory.State(Name, facialPath));
		}

		/// <summary>話し手として前に出す命令です。</summary>
		public Instruction Focus() => InstructionFactory.Sequential(new[]
		{
			InstructionFactory.Order(Name, ZIndex + 1),
			InstructionFactory.State(Name, FocusedState),
		});

		/// <summary>話し手でないので後ろに下げる命令です。</summary>
		public Instruction Unfocus() => InstructionFactory.Sequential(new[]
		{
			InstructionFactory.Order(Name, ZIndex),
			InstructionFactory.State(Name, UnfocusedState),
		});

		/// <summary>配置の側の画面の外 (出入りの起点) です。</summary>
		Rectangle OutsidePosition()
		{
			// Left places the element one width past the left edge (a width of 400 gives X -400).
			// Right places it at the screen's right edge, and any other alignment places it just
			// below the screen.
			var outside = Position;
			switch (Alignment)
			{
				case PortraitAlignment.Left:
					outside.X = -Position.Width;
					break;
				case PortraitAlignment.Right:
					outside.X = Context.Width;
					break;
				default:
					outside.Y = Context.Height;
					break;
			}
			return outside;
		}
	}
}
