namespace BrateVo.Drama
{
	/// <summary>ドラマの命令です。DramaPlayer が型ごとに実行します。時間はミリ秒です。</summary>
	public abstract class Instruction
	{
	}
}
