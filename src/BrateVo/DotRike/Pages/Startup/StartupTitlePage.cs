/*
 * Defines the title page and its page group. The page plays the title music and wires gamepad A,
 * together with the start button, to a coroutine that picks the destination. The result goes into
 * a TaskCompletionSource, which the navigator awaits through AwaitStart. The navigator then maps
 * that result to a TransitionKey for the "Dungeon" or "Home" group. The coroutine checks a stored
 * dungeon result first, then interruption data, its validation and the player's answer. Only after
 * those does it look at the opening and tutorial flags.
 */
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using GeneratedCommon.Tasks;
using InGame;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables.Dialogs;
using TaskNavigation.Navigation;
using TaskStateMachine;
using UnityEngine;
using WelneLio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages.Startup
{
	/// <summary>
	/// タイトル画面: START (ゲームパッドの A) で進みます。中断したダンジョンがあれば、つづきから遊ぶか聞きます
	/// (遊ばなければ中断データを消します。壊れた中断データは消します)。結果を見る前のダンジョンは、その結果から続けます。
	/// はじめての START はオープニング (そのあとチュートリアル)、チュートリアルを踏破するまではチュートリアルへ進みます。
	/// </summary>
	public class StartupTitlePage : PageViewBase<MainScene>, IAudioConsumer
	{
		[SerializeField]
		CommonButton _startButton;

		/// <summary>
		/// Only the first result or cancellation takes effect; any later TrySet call is ignored.
		/// </summary>
		readonly TaskCompletionSource<NavigationType> _navigation = new TaskCompletionSource<NavigationType>();

		/// <summary>
		/// Read from the DialogModelFactory in the data bag, which the scene builds over its
		/// GameModel.
		/// </summary>
		internal GameModel Game => this.GetDataBagValue<DialogModelFactory>().Game;

		protected override void StartInternal()
		{
			base.StartInternal();
			this.Play(Musics.BgmTitle);
			_startButton.Label = TermDefinition.StartupTitlePage.Start;
			// Each A press starts a new DecideIterator coroutine bound to this gameObject.
			this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.Button.A, _startButton, Disposables,
				() => TaskHelper.StartCoroutine<NavigationType>(DecideIterator, gameObject)
					.OnSuccess(navigation => _navigation.TrySetResult(navigation))
					.FireAndForget());
		}

		/// <summary>START で進む先を決めます。</summary>
		IEnumerator DecideIterator(System.Action<NavigationType> setResult)
		{
			var dungeon = Game.DungeonModel;
			// A stored dungeon result takes priority over everything, including interruption data.
			if (new DungeonResultManager(dungeon.DungeonResultStorage, Game.Masters).Exists())
			{
				setResult(NavigationType.Dungeon);
				yield break;
			}
			var interruption = new InterruptionManager(dungeon.DungeonInterruptionStorage, dungeon.DungeonReplayInterruptionStorage);
			if (!interruption.Exists())
			{
				setResult(WithoutInterruption(dungeon));
				yield break;
			}
			var dialogs = this.GetDataBagValue<DialogGroup>();
			ValidateResultType validation;
			try
			{
				validation = interruption.Validate();
			}
			catch (System.Exception)
			{
				// 読めない (壊れた) 中断データは、検証に通らないものとして捨てます
				validation = ValidateResultType.Error;
			}
			if (validation != ValidateResultType.Success)
			{
				// The data is deleted before the notice is shown, and the route then falls back to
				// the no-interruption destinations.
				interruption.Delete();
				yield return dialogs.ShowAsync(TermDefinition.StartupTitlePage.SaveDataWasDiscarded);
				setResult(WithoutInterruption(dungeon));
				yield break;
			}
			var resume = dialogs.ShowAsync(TermDefinition.StartupTitlePage.ConfirmContinueMessage, CommonDialogMode.YesNo);
			yield return resume;
			// Yes resumes the dungeon. No deletes the data, tells the player, and uses the
			// no-interruption route.
			if (resume.Result)
			{
				setResult(NavigationType.Dungeon);
				yield break;
			}
			interruption.Delete();
			yield return dialogs.ShowAsync(TermDefinition.StartupTitlePage.DeletedSaveDataMessage);
			setResult(WithoutInterruption(dungeon));
		}

		/// <summary>中断データがないときの START の行き先: オープニングを見るまではオープニング、チュートリアルを踏破するまではチュートリアル、あとはホーム。</summary>
		static NavigationType WithoutInterruption(DungeonModel dungeon) =>
			!dungeon.IsOpeningRead ? NavigationType.Opening
			: !dungeon.IsTutorialCleared && dungeon.FindTutorialDungeonMasterId() != null ? NavigationType.Tutorial
			: NavigationType.Forward;

		/// <summary>タイトルから進む先を待ちます。</summary>
		internal Task<NavigationType> AwaitStart(CancellationToken ct)
		{
			// If ct is cancelled before a destination is set, the awaiting navigator sees a
			// cancelled task; after a result, TrySetCanceled does nothing.
			ct.Register(() => _navigation.TrySetCanceled());
			return _navigation.Task;
		}
	}

	/// <summary>"StartupTitle" のページグループ: タイトルを出し、START でホームへ (中断したダンジョン、オープニング、チュートリアルはダンジョンへ) 進みます。</summary>
	public class StartupTitleNavigator : StateMachinePageNavigatorBase
	{
		/// <summary>
		/// Key of the group's only state.
		/// </summary>
		const int Title = 1;

		protected override void Initialize() => AddState(Title, RunTitle);

		/// <summary>
		/// Dungeon resumes with a new DungeonGroupModel, while Opening and Tutorial build their own
		/// models. Forward, or any other value, goes to "Home" with no model.
		/// </summary>
		Task<TransitionKey> RunTitle(CancellationToken ct) =>
			RunAsync<StartupTitlePage>(null, page => new Transition
			{
				Transition.Item(c => page.AwaitStart(c), navigation =>
				{
					switch (navigation)
					{
						case NavigationType.Dungeon:
							return new TransitionKey("Dungeon", new DungeonGroupModel(page.Game));
						case NavigationType.Opening:
							return new TransitionKey("Dungeon", DungeonGroupModel.CreateModelForOpening(page.Game));
						case NavigationType.Tutorial:
							return new TransitionKey("Dungeon", new DungeonGroupModel(page.Game).CreateModelForTutorial());
						default:
							return new TransitionKey("Home");
					}
				}),
			}, ct);
	}
}
