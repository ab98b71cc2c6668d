namespace BrateVo.Drama
{
	/// <summary>ドラマの手続き (一つの節) です。Name で呼び出せます (初期化の手続きは null)。</summary>
	public class Procedure
	{
		public string Name { get; set; }

		/// <summary>
		/// Null means this procedure gives no size.
		/// </summary>
		public int? Width { get; set; }

		public int? Height { get; set; }

		public Instruction Instruction { get; set; }
	}
}
