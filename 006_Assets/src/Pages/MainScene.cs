using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike.Pages
{
	/// <summary>ゲームのシーン (ルート): サービスを作ってデータバッグに置き、ページを切り替えます。</summary>
	public class MainScene : MainSceneBase
	{
		/// <summary>動いているシーン (なければ null)。</summary>
		public static MainScene Current { get; private set; }

		public LocalizationManager LocalizationManager { get; private set; }

		public DialogManager DialogManager { get; } = new DialogManager();
	}
}
