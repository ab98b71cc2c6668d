/*
 * Turns on-screen button taps and gamepad or keyboard presses into Command values held in a FIFO
 * queue, which the game side drains with TryTakeCommand. AwakeInternal wires the button listeners,
 * while Update polls the hardware buttons and repeats a held direction. Every command passes
 * through Enqueue, which drops it while IsInputEnabled is false, so input outside the waiting
 * state is lost rather than buffered. Turn mode and dash mode are separate toggles.
 */
using System.Collections.Generic;
using BrateVo.DotRike;
using BrateVo.DotRike.Common.Tutorial;
using UnityEngine;
using WelneLio.UI.Controls;

namespace InGame
{
	/// <summary>
	/// ダンジョンの画面のパッド。方向ボタン8つと行動のボタンの押下、ゲームパッドとキーボードの入力を
	/// コマンドにして MainSystem に渡します。
	/// </summary>
	public class KeyPad : CommonView
	{
		/// <summary>パッドのコマンドの種類</summary>
		public enum CommandType
		{
			Move,
			Attack,
			Item,
			Crystal,
			Foot,
			Menu,
			Map,
			Shoot,
			Step,
			Turn,
			/// <summary>開発用：デバッグメニュー (開発ビルドでキーボード・パッドの Fire12 だけ)</summary>
			Debug,
		}

		/// <summary>パッドのコマンド (Move と Turn は向きを持つ)</summary>
		public struct Command
		{
			/// <summary>
			/// Action commands carry default(Dir); only Move and Turn use the direction.
			/// </summary>
			public Command(CommandType type, Dir dir)
			{
				Type = type;
				Dir = dir;
			}

			public CommandType Type { get; private set; }

			public Dir Dir { get; private set; }
		}

		/// <summary>押しっぱなしの移動を繰り返す間隔 (秒)</summary>
		private const float RepeatInterval = 0.05f;

		/// <summary>デバッグメニューを開く入力の名前 (ゲームで使わない12番目のボタン)</summary>
		private const string DebugButtonName = "Fire12";

		/// <summary>スティックを方向と見なす傾き</summary>
		private const float AxisThreshold = 0.3f;

		[SerializeField] private ButtonBase _upButton = null;
		[SerializeField] private ButtonBase _upRightButton = null;
		[SerializeField] private ButtonBase _rightButton = null;
		[SerializeField] private ButtonBase _downRightButton = null;
		[SerializeField] private ButtonBase _downButton = null;
		[SerializeField] private ButtonBase _downLeftButton = null;
		[SerializeField] private ButtonBase _leftButton = null;
		[SerializeField] private ButtonBase _upLeftButton = null;

		[SerializeField] private ButtonBase _attackButton = null;
		[SerializeField] private ButtonBase _itemButton = null;
		[SerializeField] private ButtonBase _crystalButton = null;
		[SerializeField] private ButtonBase _footButton = null;
		[SerializeField] private ButtonBase _menuButton = null;
		[SerializeField] private ButtonBase _mapButton = null;
		[SerializeField] private ButtonBase _shootButton = null;
		[SerializeField] private ButtonBase _stepButton = null;
		[SerializeField] private ButtonBase _turnButton = null;
		[SerializeField] private ButtonBase _dashButton = null;

		[SerializeField] private RectTransform _directionPanel = null;
		[SerializeField] private RectTransform _actionPanel = null;

		/// <summary>
		/// Pending commands, oldest first, emptied only by TryTakeCommand or Clear.
		/// </summary>
		private readonly Queue<Command> _commands = new Queue<Command>();
		/// <summary>
		/// Direction buttons in registration order, which is also the priority order HeldDirection
		/// checks.
		/// </summary>
		private readonly List<KeyValuePair<ButtonBase, Dir>> _directionButtons = new List<KeyValuePair<ButtonBase, Dir>>();
		private bool _isLeftHanded;
		private bool _isTurnMode;
		/// <summary>
		/// Seconds since the last repeated direction. It is set to RepeatInterval while nothing is
		/// held, so the first held frame fires at once.
		/// </summary>
		private float _repeatElapsed;

		/// <summary>ダッシュ (連続移動) するか。ダッシュボタンで切り替える</summary>
		public bool IsDashMode { get; set; }

		/// <summary>向きを変えるだけのモード (方向を押すと向きだけ変わる)</summary>
		public bool IsTurnMode
		{
			// True while the turn button toggle is on or while the gamepad turn button is held.
			get { return _isTurnMode || GamePadController.ButtonPressed(GamePadController.Button.InGameTurn); }
		}

		/// <summary>入力を受け付けるか (入力待ちのときだけ MainSystem が true にする)</summary>
		public bool IsInputEnabled { get; set; }

		protected override void AwakeInternal()
		{
			base.AwakeInternal();

			AddDirectionButton(_upButton, Dir.Up);
			AddDirectionButton(_upRightButton, Dir.UpRight);
			AddDirectionButton(_rightButton, Dir.Right);
			AddDirectionButton(_downRightButton, Dir.DownRight);
			AddDirectionButton(_downButton, Dir.Down);
			AddDirectionButton(_downLeftButton, Dir.DownLeft);
			AddDirectionButton(_leftButton, Dir.Left);
			AddDirectionButton(_upLeftButton, Dir.UpLeft);

			AddActionButton(_attackButton, CommandType.Attack, GamePadController.Button.InGameAttack);
			AddActionButton(_itemButton, CommandType.Item, GamePadController.Button.InGameItem);
			AddActionButton(_crystalButton, CommandType.Crystal, GamePadController.Button.InGameCrystal);
			// The foot button gets no gamepad button and is not polled in Update, so it works only
			// by tapping.
			AddActionButton(_footButton, CommandType.Foot, null);
			AddActionButton(_menuButton, CommandType.Menu, GamePadController.Button.InGameMenu);
			AddActionButton(_mapButton, CommandType.Map, GamePadController.Button.InGameMap);
			AddActionButton(_shootButton, CommandType.Shoot, GamePadController.Button.InGameShoot);
			AddActionButton(_stepButton, CommandType.Step, GamePadController.Button.InGameStep);

			if (_turnButton != null)
			{
				// The turn and dash toggles flip state directly and are not gated by
				// IsInputEnabled.
				_turnButton.onClick.AddListener(() => _isTurnMode = !_isTurnMode);
			}
			if (_dashButton != null)
			{
				_dashButton.onClick.AddListener(() => IsDashMode = !IsDashMode);
			}
		}

		private void AddDirectionButton(ButtonBase button, Dir dir)
		{
			if (button == null)
			{
				return;
			}
			_directionButtons.Add(new KeyValuePair<ButtonBase, Dir>(button, dir));
			// The listener reads IsTurnMode at tap time, so the same button gives Move or Turn
			// depending on the current mode.
			button.onClick.AddListener(() => EnqueueDirection(dir));
		}

		private void AddActionButton(ButtonBase button, CommandType type, GamePadController.Button? buttonNo)
		{
			if (button == null)
			{
				return;
			}
			button.ButtonNo = buttonNo;
			button.onClick.AddListener(() => Enqueue(new Command(type, default(Dir))));
		}

		private void EnqueueDirection(Dir dir)
		{
			Enqueue(new Command(IsTurnMode ? CommandType.Turn : CommandType.Move, dir));
		}

		private void Enqueue(Command command)
		{
			if (!IsInputEnabled)
			{
				return;
			}
			_commands.Enqueue(command);
		}

		/// <summary>たまったコマンドを1つ取り出す</summary>
		public bool TryTakeCommand(out Command command)
		{
			// When this returns false, command is default(Command), whose Type is Move, so callers
			// must check the result first.
			if (_commands.Count > 0)
			{
				command = _commands.Dequeue();
				return true;
			}
			command = default(Command);
			return false;
		}

		/// <summary>たまったコマンドを捨てる</summary>
		public void Clear()
		{
			_commands.Clear();
		}

		/// <summary>押しっぱなしの方向 (画面の方向ボタン、スティック、十字キー)。なければ null</summary>
		public Dir? HeldDirection
		{
			get
			{
				foreach (var kv in _directionButtons)
				{
					// Pressed buttons that are not interactable are ignored. The first match in
					// registration order wins over the stick.
					if (kv.Key.Pressed && kv.Key.interactable)
					{
						return kv.Value;
					}
				}
				return ReadAxisDirection();
			}
		}

		/// <summary>スティックの傾きの向き。斜め移動ボタン (RB) を押している間は斜めだけ</summary>
		private static Dir? ReadAxisDirection()
		{
			var h = Input.GetAxis("Horizontal");
			var v = Input.GetAxis("Vertical");
			// The threshold is inclusive, so a tilt of exactly 0.3 counts.
			var right = h >= AxisThreshold;
			var left = h <= -AxisThreshold;
			var up = v >= AxisThreshold;
			var down = v <= -AxisThreshold;
			var skew = GamePadController.ButtonPressed(GamePadController.Button.InGameSkew);

			Dir dir;
			// Diagonals are checked first. With the skew button held, a lone orthogonal tilt
			// yields null. Example: h 0.5, v 0.1 gives Right normally but null with skew, while h
			// 0.5, v 0.4 gives UpRight either way.
			if (up && right) dir = Dir.UpRight;
			else if (up && left) dir = Dir.UpLeft;
			else if (down && right) dir = Dir.DownRight;
			else if (down && left) dir = Dir.DownLeft;
			else if (skew) return null;
			else if (up) dir = Dir.Up;
			else if (down) dir = Dir.Down;
			else if (right) dir = Dir.Right;
			else if (left) dir = Dir.Left;
			else return null;
			return dir;
		}

		private void Update()
		{
			// While input is off the repeat timer restarts from zero, so a direction still held
			// when input returns waits one interval.
			if (!IsInputEnabled)
			{
				_repeatElapsed = 0;
				return;
			}

			// ゲームパッド・キーボードのボタン
			PollButton(GamePadController.Button.InGameAttack, CommandType.Attack);
			PollButton(GamePadController.Button.InGameItem, CommandType.Item);
			PollButton(GamePadController.Button.InGameCrystal, CommandType.Crystal);
			PollButton(GamePadController.Button.InGameMenu, CommandType.Menu);
			PollButton(GamePadController.Button.InGameMap, CommandType.Map);
			PollButton(GamePadController.Button.InGameShoot, CommandType.Shoot);
			PollButton(GamePadController.Button.InGameStep, CommandType.Step);
			// The debug command is produced only in debug builds.
			if (Debug.isDebugBuild && Input.GetButtonDown(DebugButtonName))
			{
				Enqueue(new Command(CommandType.Debug, default(Dir)));
			}
			// The gamepad dash toggle is read only while input is enabled, unlike the on-screen
			// dash button.
			if (Input.GetButtonDown(GamePadController.GetButtonName(GamePadController.Button.InGameDash)))
			{
				IsDashMode = !IsDashMode;
			}

			// 押しっぱなしの方向は一定の間隔で繰り返す
			var held = HeldDirection;
			// Repeats are added only while the queue is empty, so held input never piles up behind
			// waiting commands. Example: the first held frame pushes the timer past 0.05, enqueues
			// and resets it to 0, and the next repeat waits another 0.05 s with an empty queue.
			if (held.HasValue && _commands.Count == 0)
			{
				_repeatElapsed += Time.deltaTime;
				if (_repeatElapsed >= RepeatInterval)
				{
					_repeatElapsed = 0;
					EnqueueDirection(held.Value);
				}
			}
			else if (!held.HasValue)
			{
				_repeatElapsed = RepeatInterval;
			}
		}

		private void PollButton(GamePadController.Button button, CommandType type)
		{
			if (Input.GetButtonDown(GamePadController.GetButtonName(button)))
			{
				Enqueue(new Command(type, default(Dir)));
			}
		}

		/// <summary>利き手に合わせて方向ボタンと行動ボタンの左右を入れ替える</summary>
		public void SetLeftHanded(bool isLeftHanded)
		{
			// Mirroring undoes itself, so repeating the same setting must do nothing or the panels
			// would flip back.
			if (_isLeftHanded == isLeftHanded)
			{
				return;
			}
			_isLeftHanded = isLeftHanded;
			if (_directionPanel != null && _actionPanel != null)
			{
				var d = _directionPanel.anchoredPosition;
				var a = _actionPanel.anchoredPosition;
				// Each panel's anchored x is negated to swap sides, and y stays.
				_directionPanel.anchoredPosition = new Vector2(-d.x, d.y);
				_actionPanel.anchoredPosition = new Vector2(-a.x, a.y);
			}
			if (_itemButton != null)
			{
				_itemButton.SetNavigationLayout(isLeftHanded);
			}
		}

		/// <summary>チュートリアル：装備できるアイテムがあるのでアイテムボタンを示す</summary>
		public void StartNavigationItemButton(bool isLeftHanded)
		{
			if (_itemButton == null)
			{
				return;
			}
			// Uses the isLeftHanded passed in here, not the value stored by SetLeftHanded.
			_itemButton.SetNavigation(TutorialNavigationView.NavigationType.Circle, isLeftHanded, TermDefinition.KeyPad.NavigationItem);
		}

		public void CancelNavigationItemButton()
		{
			if (_itemButton == null)
			{
				return;
			}
			_itemButton.CancelNavigation();
		}
	}
}
