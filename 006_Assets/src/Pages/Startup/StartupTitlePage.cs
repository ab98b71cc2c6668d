using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigation;
using TaskStateMachine;
using UnityEngine;
using WelneLio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages.Startup
{
	/// <summary>タイトル画面: START (ゲームパッドの A) で進みます。</summary>
	public class StartupTitlePage : PageViewBase<MainScene>, IAudioConsumer
	{
		[SerializeField]
		CommonButton _startButton;

		readonly TaskCompletionSource<NavigationType> _navigation = new TaskCompletionSource<NavigationType>();

		protected override void StartInternal()
		{
			base.StartInternal();
			this.Play(Musics.BgmTitle);
			_startButton.Label = TermDefinition.StartupTitlePage.Start;
			this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.Button.A, _startButton, Disposables,
				() => _navigation.TrySetResult(NavigationType.Forward));
		}

		/// <summary>タイトルから進む先を待ちます。</summary>
		internal Task<NavigationType> AwaitStart(CancellationToken ct)
		{
			ct.Register(() => _navigation.TrySetCanceled());
			return _navigation.Task;
		}
	}

	/// <summary>"StartupTitle" のページグループ: タイトルを出し、START でホームへ進みます。</summary>
	public class StartupTitleNavigator : StateMachinePageNavigatorBase
	{
		const int Title = 1;

		protected override void Initialize() => AddState(Title, RunTitle);

		Task<TransitionKey> RunTitle(CancellationToken ct) =>
			RunAsync<StartupTitlePage>(null, page => new Transition
			{
				Transition.Item(c => page.AwaitStart(c), navigation => new TransitionKey("Home")),
			}, ct);
	}
}
