namespace GeneratedCommon
{
	/// <summary>ダウンロードする資源の情報です。</summary>
	public interface IResourceInfo
	{
	}
}
