/*
 * Exposes data-bag lookup, which FrameworkElement implements, to code that plays sound.
 */
namespace WelneLio.UI.Controls
{
	/// <summary>音を鳴らすビューです。データバッグから AudioPlayer を取り出して鳴らします。</summary>
	public interface IAudioConsumer
	{
		T GetDataBagValue<T>();
	}
}
