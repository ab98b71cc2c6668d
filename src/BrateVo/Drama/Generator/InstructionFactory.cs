/*
 * Static helpers that build each Instruction subclass from plain arguments and return it typed as
 * Instruction. There is no validation: nulls and any numbers pass straight into the instruction's
 * properties. The Conceptual parts call these helpers and add the results to the context, and
 * Focus and Unfocus first combine theirs with Sequential. Optional duration parameters default to
 * 0, and Parallel always uses ParallelMode.All.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.Drama.PrimitiveTypes;

namespace BrateVo.Drama.Generator
{
	/// <summary>命令を作ります。どれも静的な型 Instruction で返します。時間はミリ秒です。</summary>
	public static class InstructionFactory
	{
		public static Instruction None() => new InstructionNone();

		public static Instruction Exit() => new InstructionExit();

		public static Instruction Sequential(Instruction[] instructions) => new InstructionSequential { Instructions = instructions };

		/// <summary>
		/// Mode is fixed to All, and this helper offers no way to choose another mode.
		/// </summary>
		public static Instruction Parallel(Instruction[] instructions) => new InstructionParallel { Mode = ParallelMode.All, Instructions = instructions };

		/// <summary>
		/// The captioned message window uses this so that voice playback does not block the text.
		/// </summary>
		public static Instruction Async(Instruction instruction) => new InstructionAsync { Instruction = instruction };

		public static Instruction Wait(int duration) => new InstructionWait { Duration = duration };

		/// <summary>
		/// Without items this is a plain wait for any reaction; it is used after each message.
		/// </summary>
		public static Instruction WaitReaction() => new InstructionWaitReaction();

		/// <summary>
		/// ToArray evaluates the sequence now, so a lazy Select like the one in ConceptualBranch is
		/// captured at build time.
		/// </summary>
		public static Instruction WaitReaction(IEnumerable<SelectionItem> items) => new InstructionWaitReaction { Items = items.ToArray() };

		/// <summary>
		/// ConceptualBranch passes null here after a selection.
		/// </summary>
		public static Instruction LoadProcedure(string procedureName) => new InstructionLoadProcedure { ProcedureName = procedureName };

		// 背景・画面

		public static Instruction BackgroundColor(Color color, int duration) => new InstructionBackgroundColor { Color = color, Duration = duration };

		public static Instruction BackgroundImage(string image) => new InstructionBackgroundImage { Image = image };

		public static Instruction BackgroundImageOpacity(double opacity, int duration) => new InstructionBackgroundImageOpacity { Opacity = opacity, Duration = duration };

		/// <summary>
		/// This overload takes no element name and yields a screen-wide InstructionDisplayEffect;
		/// the named overload below yields an InstructionEffect.
		/// </summary>
		public static Instruction Shake(double distance, int duration) => new InstructionDisplayEffect { Effect = new Shake { Distance = distance, Duration = duration } };

		public static Instruction Fade(double opacity, int duration) => new InstructionDisplayEffect { Effect = new Fade { Opacity = opacity, Duration = duration } };

		// 音

		public static Instruction PlayBgm(string audio, int? loopCount, double? volume, int fadeDuration) =>
			new InstructionPlayBgm { Audio = audio, LoopCount = loopCount, Volume = volume, FadeDuration = fadeDuration };

		public static Instruction StopBgm(int fadeDuration) => new InstructionStopBgm { FadeDuration = fadeDuration };

		/// <summary>
		/// A null loopCount or volume stays null; the message window passes both as null, with no
		/// fade, for voices.
		/// </summary>
		public static Instruction PlaySound(string audio, int? loopCount, double? volume, int fadeDuration) =>
			new InstructionPlaySound { Audio = audio, LoopCount = loopCount, Volume = volume, FadeDuration = fadeDuration };

		/// <summary>
		/// Stops one audio by its path, unlike StopAllSounds.
		/// </summary>
		public static Instruction StopSound(string audio, int fadeDuration) => new InstructionStopSound { Audio = audio, FadeDuration = fadeDuration };

		public static Instruction StopAllSounds(int fadeDuration) => new InstructionStopAllSounds { FadeDuration = fadeDuration };

		// 要素

		public static Instruction AddElement(string parentName, ElementType elementType, string name) =>
			new InstructionElementAddition { ParentName = parentName, ElementType = elementType, Name = name };

		/// <summary>
		/// ConceptualBranch removes each choice element this way after the wait.
		/// </summary>
		public static Instruction RemoveElement(string name) => new InstructionElementRemoves { Name = name };

		/// <summary>
		/// Duration defaults to 0; the portrait slide passes its own duration to animate the move.
		/// </summary>
		public static Instruction Position(string name, int x, int y, int duration = 0) => new InstructionPosition { Name = name, X = x, Y = y, Duration = duration };

		public static Instruction Size(string name, int width, int height, int duration = 0) => new InstructionSize { Name = name, Width = width, Height = height, Duration = duration };

		public static Instruction Rotation(string name, double angle, double axisX, double axisY, double axisZ, int duration = 0) =>
			new InstructionRotation { Name = name, Angle = angle, AxisX = axisX, AxisY = axisY, AxisZ = axisZ, Duration = duration };

		/// <summary>
		/// Negative factors flip the image: ConceptualPortrait passes -1 for a mirrored axis.
		/// </summary>
		public static Instruction Scale(string name, double scaleX, double scaleY, int duration = 0) => new InstructionScale { Name = name, ScaleX = scaleX, ScaleY = scaleY, Duration = duration };

		/// <summary>
		/// Takes no duration; portraits use it to switch between 10 and 11.
		/// </summary>
		public static Instruction Order(string name, int order) => new InstructionOrder { Name = name, Order = order };

		/// <summary>
		/// Separate from Opacity; narration sets both to show and hide itself.
		/// </summary>
		public static Instruction Visibility(string name, bool isVisible) => new InstructionVisibility { Name = name, IsVisible = isVisible };

		public static Instruction Opacity(string name, double opacity, int duration = 0) => new InstructionOpacity { Name = name, Opacity = opacity, Duration = duration };

		public static Instruction Shake(string name, double distance, int duration) => new InstructionEffect { Name = name, Effect = new Shake { Distance = distance, Duration = duration } };

		public static Instruction Fade(string name, double opacity, int duration) => new InstructionEffect { Name = name, Effect = new Fade { Opacity = opacity, Duration = duration } };

		/// <summary>
		/// Sets an animator state name; portraits pass Focused, Unfocused or an expression path.
		/// </summary>
		public static Instruction State(string name, string stateName) => new InstructionState { Name = name, StateName = stateName };

		/// <summary>
		/// Mask defaults to null, as in the portrait's call.
		/// </summary>
		public static Instruction ActorImage(string name, string image, string mask = null) => new InstructionActorImage { Name = name, Image = image, Mask = mask };

		// メッセージ

		public static Instruction DialogTextColor(string name, Color color) => new InstructionDialogTextColor { Name = name, Color = color };

		public static Instruction DialogBackgroundImage(string name, string image) => new InstructionDialogBackgroundImage { Name = name, Image = image };

		public static Instruction DialogBackgroundColor(string name, Color color) => new InstructionDialogBackgroundColor { Name = name, Color = color };

		public static Instruction DialogFont(string name, int fontSize) => new InstructionDialogFont { Name = name, FontSize = fontSize };

		public static Instruction DialogMargin(string name, int left, int top, int right, int bottom) =>
			new InstructionDialogMargin { Name = name, Left = left, Top = top, Right = right, Bottom = bottom };

		public static Instruction DialogAlignment(string name, HorizontalAlignment horizontal, VerticalAlignment vertical) =>
			new InstructionDialogAlignment { Name = name, HorizontalTextAlignment = horizontal, VerticalTextAlignment = vertical };

		/// <summary>
		/// Generator callers pass 0 for effectDuration, and a textDuration of 0 is used for
		/// captions and choices.
		/// </summary>
		public static Instruction DialogMessage(string name, string message, int effectDuration, int textDuration) =>
			new InstructionDialogMessage { Name = name, Message = message, EffectDuration = effectDuration, TextDuration = textDuration };
	}
}
