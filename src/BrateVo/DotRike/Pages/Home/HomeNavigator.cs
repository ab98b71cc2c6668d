/*
 * Drives the home page as a state machine with one registered state, Home. The constructor stores
 * an optional factory for a common transition. Running Home shows a HomePage built from
 * GroupModel.GetHome() with the transition that HomeTransition builds. That transition maps three
 * page events to TransitionKeys naming the next state: two lead to the dungeon with a newly
 * created DungeonGroupModel, and one leads to the startup title.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.Drama.Player;
using BrateVo.Drama.ViewModels;
using TaskLibrary;
using TaskNavigation.Navigation;
using TaskStateMachine;
using UniRx;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// State ids passed to AddState; only Home is registered in this navigator, and Close is not
	/// referenced here.
	/// </summary>
	class HomeVisualState
	{
		public const int Close = 0;
		public const int Home = 1;
	}

	public class HomeNavigator : GroupModelStateMachinePageNavigatorBase<HomeGroupModel>
	{
		/// <summary>
		/// Null when the constructor gets no factory, and GetCommonTransition then returns null
		/// instead of calling it.
		/// </summary>
		private readonly Func<object, StateMachinePageNavigatorBase, Transition> _commonTransition;

		/// <summary>
		/// 初期化します
		/// </summary>
		/// <param name="groupModel">GroupModel</param>
		/// <param name="commonTransition">コモン遷移の作成メソッド</param>
		public HomeNavigator(
			HomeGroupModel groupModel,
			Func<object, StateMachinePageNavigatorBase, Transition> commonTransition = null)
			: base(groupModel)
		{
			_commonTransition = commonTransition;
		}

		protected override Transition GetCommonTransition(object dataContext, StateMachinePageNavigatorBase pageNavigator)
			=> _commonTransition != null ? _commonTransition(dataContext, pageNavigator) : null;

		protected override void Initialize()
		{
			AddState(HomeVisualState.Home, RunHome);
		}

		/// <summary>
		/// Passes ct through to RunAsync together with the home model and HomeTransition, so the
		/// HomePage's transition is built from this class's GroupModel.
		/// </summary>
		private Task<TransitionKey> RunHome(CancellationToken ct)
		{
			return RunAsync<HomePage>(
				GroupModel.GetHome(),
				HomeTransition,
				ct);
		}

		private Transition HomeTransition(HomePage page)
		{
			var transition = new Transition();

			// ダンジョン遷移
			transition.Add(Transition.Item<DungeonGroupModelParameter>(c => page.AwaitClickDungeonButton(c), result =>
			{
				// The button result's ExecMode picks the factory: a normal run uses the dungeon,
				// character, floor and level values, a replay uses either the stored adventure
				// result or the replay JSON, and Opening and Ending have their own factories. A
				// mode with no case leaves model null, and the Dungeon key is still returned
				// carrying that null.
				DungeonGroupModel model = null;
				switch (result.ExecMode)
				{
					case DungeonGroupModel.ExecMode.Dungeon:
						model = GroupModel.CreateDungeonGroupModel(
							result.DungeonMasterId,
							result.CharacterMasterId,
							result.SelectedFloorNumber,
							result.PlayerLevel);
						break;
					case DungeonGroupModel.ExecMode.DungeonReplay:
						model = GroupModel.CreateDungeonGroupModel(result.AdventureResult);
						break;
					case DungeonGroupModel.ExecMode.Opening:
						model = GroupModel.CreateOpeningDungeonGroupModel();
						break;
					case DungeonGroupModel.ExecMode.Ending:
						model = GroupModel.CreateEndigDungeonGroupModel();
						break;

					case DungeonGroupModel.ExecMode.DungeonReplayFromJson:
						model = GroupModel.CreateDungeonGroupModel(result.DungeonReplayDataJson);
						break;
				}

				return new TransitionKey("Dungeon", model);
			}));

			// 冒険結果からのダンジョン遷移
			transition.Add(Transition.Item<ExpeditionResult>(c => page.AwaitExpeditionFinished(c), result =>
			{
				// A finished expedition also leads to the Dungeon state, with the model built from
				// the ExpeditionResult instead of from a button result.
				var model = GroupModel.CreateDungeonGroupModel(result);
				return new TransitionKey("Dungeon", model);
			}));

			// スタート画面遷移
			transition.Add(Transition.Item(c => page.AwaitStartUp(c), () =>
			{
				// Start-up goes to the StartupTitle state with no model attached.
				return new TransitionKey("StartupTitle");
			}));

			return transition;
		}
	}
}
