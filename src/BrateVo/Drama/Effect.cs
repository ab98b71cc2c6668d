namespace BrateVo.Drama
{
	/// <summary>要素や画面にかける効果です。</summary>
	public abstract class Effect
	{
	}
}
