/*
 * Hex strings for text colors. Every constant here has six digits, so ColorExtensions.ToColor
 * turns each one into a Color with alpha 1.
 */
namespace BrateVo.DotRike
{
	/// <summary>文字の色 (リッチテキストの色コード)。</summary>
	public static class ColorConstants
	{
		/// <summary>上がった値。</summary>
		public const string PositiveColor = "#3cb4ff";

		/// <summary>下がった値。</summary>
		public const string NegativeColor = "#ff5050";

		/// <summary>呪われた装備。</summary>
		public const string CursedColor = "#b464ff";

		/// <summary>ボーナス能力。</summary>
		public const string BonusAbilityColor = "#ffd732";

		public const string DefaultColor = "#ffffff";
	}
}
