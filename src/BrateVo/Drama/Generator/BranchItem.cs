/*
 * Plain settings for one choice, read by ConceptualBranch.
 */
namespace BrateVo.Drama.Generator
{
	/// <summary>分岐の選択肢です。選ばれると SectionIdentifier の節へ進みます。</summary>
	public class BranchItem
	{
		public string Description { get; set; }

		public string SectionIdentifier { get; set; }

		public int FontSize { get; set; }

		/// <summary>
		/// When null, ConceptualBranch emits no text-color instruction.
		/// </summary>
		public Color TextColor { get; set; }

		public Color BackgroundColor { get; set; }

		public string BackgroundImage { get; set; }
	}
}
