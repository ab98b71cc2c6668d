/*
 * Holds the state of one dungeon run: the serialized view references, the page model, the dungeon,
 * player, enemy list and floor, the field items, traps and tips, and a set of per-run managers. It
 * exposes these through read-only properties. Most properties forward to _dungeon or _model, so
 * they can only be read once those fields are assigned. Game logic rolls chances through IsFire on
 * the dungeon's random source, runs several coroutines together with Parallel, and queues actions
 * for the turn with AddAct.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Dungeon;
using UniRx;
using UnityEngine;
using WelneLio;
using WelneLio.Randoms;
using WelneLio.UI.Controls;

namespace InGame
{
	/// <summary>
	/// ダンジョンの進行の中心 (DungeonPage が持つ)。
	/// ダンジョン・フロア・プレイヤー・敵・フィールドの物を持ち、入力からプレイヤーの行動を作り、ターンを回します。
	/// </summary>
	public partial class MainSystem : CommonView, IDialogUser, IDramaConsumer, IAudioConsumer, IComposite
	{
		[SerializeField] private UIView _uiView = null;
		[SerializeField] private KeyPad _keyPad = null;
		[SerializeField] private DungeonMessageView _messageView = null;
		[SerializeField] private DungeonMiniMapView _miniMapView = null;

		private DungeonPageModel _model;
		private Dungeon _dungeon;
		private Player _player;
		/// <summary>
		/// Enemies on the current floor. The field is readonly, so the same list object lasts for
		/// the whole run and only its contents change.
		/// </summary>
		private readonly List<Enemy> _enemies = new List<Enemy>();
		private Floor _floor;
		private FloorBuilder.FloorBuilder _floorBuilder;
		private readonly ActUpdater _actUpdater = new ActUpdater();
		private readonly Strategy _strategy = new Strategy();
		private PopupEnemyManager _popupEnemyManager;
		private MasterGetter _masterGetter;
		private MapView _mapView;
		private MessageManager _msg;
		private HelpManager _helpManager;

		private InterruptionManager _interruptionManager;
		private DungeonResultManager _dungeonResultManager;
		private ReplayManager _replayManager;
		private PlayTimer _playTimer;
		private DungeonAchievementRecorder _achievementRecorder;
		private EnemyCrystalDropCountdownManager _enemyCrystalDropCountdownManager;

		private readonly List<FieldItemContentModel> _fieldItems = new List<FieldItemContentModel>();
		/// <summary>
		/// Maps each field item model to the view content shown for it.
		/// </summary>
		private readonly Dictionary<FieldItemContentModel, FieldItemContent> _fieldItemViews = new Dictionary<FieldItemContentModel, FieldItemContent>();
		private readonly List<FieldTrap> _fieldTraps = new List<FieldTrap>();
		private readonly List<FieldTips> _fieldTips = new List<FieldTips>();

		/// <summary>
		/// Starts at zero and is exposed as a ReactiveProperty, so subscribers are notified
		/// whenever the value changes.
		/// </summary>
		private readonly ReactiveProperty<TimeSpan> _elapsedTime = new ReactiveProperty<TimeSpan>(TimeSpan.Zero);

		private GameState _state = GameState.None;
		private bool _isReplaying;
		private bool _isFixedFloor;
		/// <summary>
		/// Id of a help that is waiting to play. Null means none, which is what ExistsPlayHelp
		/// checks.
		/// </summary>
		private int? _pendingHelpId;

		//-------------------------------------------------------------------------
		// 状態

		public Player Player { get { return _player; } }

		public Floor Floor { get { return _floor; } }

		/// <summary>ゲームロジックの乱数 (リプレイで再現されるものはすべてこれから引く)</summary>
		public RandomBase Random { get { return _dungeon.Random; } }

		public MasterRepository Masters { get { return _model.Masters; } }

		public MasterGetter MasterGetter { get { return _masterGetter; } }

		public GameSettingMasterDungeon DungeonSettingMaster { get { return Masters.DungeonSettingMaster; } }

		public ItemIdentificationType DungeonItemIdentificationFlags { get { return _dungeon.ItemIdentificationFlags; } }

		public int FloorNumber { get { return _dungeon.FloorNumber; } }

		public int FloorTurnCount { get { return _dungeon.FloorTurnCount; } }

		public bool IsTutorialDungeon { get { return _dungeon.IsTutorial; } }

		public bool IsPuzzleDungeon { get { return _dungeon.IsPuzzle; } }

		public bool IsBossRushDungeon { get { return _dungeon.IsBossRush; } }

		public bool IsBottomFloor { get { return _dungeon.IsBottomFloor; } }

		public bool IsFixedFloor { get { return _isFixedFloor; } }

		/// <summary>守護者やフロアの敵の湧きを抑えるダンジョン (ボスラッシュの固定フロア)</summary>
		public bool IsSuppressPopupEnemy { get { return _dungeon.IsBossRush || _dungeon.FloorNumber <= 0; } }

		/// <summary>プレイヤーの移動のあとに再生する解説が待っている</summary>
		public bool ExistsPlayHelp { get { return _pendingHelpId.HasValue; } }

		public ReactiveProperty<TimeSpan> ElapsedTime { get { return _elapsedTime; } }

		public OptionModel OptionModel { get { return _model.OptionModel; } }

		public KeyPad KeyPad { get { return _keyPad; } }

		public MessageManager Msg { get { return _msg; } }

		/// <summary>
		/// ToArray builds a new array on each read, so callers cannot change _fieldTraps through
		/// the result.
		/// </summary>
		public FieldTrap[] FieldTraps { get { return _fieldTraps.ToArray(); } }

		//-------------------------------------------------------------------------
		// 乱数・コルーチン・行動

		public bool IsFire(int percent)
		{
			// Rolls against the dungeon's random source, so a chance taken here stays in step
			// during a replay.
			return Utils.IsFire(percent, Random);
		}

		/// <summary>すべてを同時に走らせ、すべて終わるまで待つ</summary>
		public IEnumerator Parallel(params IEnumerator[] routines)
		{
			// Null routines are dropped, and each remaining one is wrapped with this component so
			// that they all run side by side.
			var wrappers = routines.Where(e => e != null).Select(e => new CoroutineWrapper(e, this)).ToArray();
			// Waits one frame per pass until every wrapper is finished. With no non-null routines
			// the loop never runs, and the coroutine ends without yielding.
			while (wrappers.Any(e => !e.IsFinished))
			{
				yield return null;
			}
		}

		public void AddAct(Act act, ActPriority actPriority = ActPriority.Normal)
		{
			// The act and its priority (Normal by default) are handed to ActUpdater and run later
			// during turn processing.
			_actUpdater.Add(act, actPriority);
		}
	}
}
