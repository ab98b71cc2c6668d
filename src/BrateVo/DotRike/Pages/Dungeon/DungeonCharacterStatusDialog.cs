/*
 * Shows a status sheet for the dungeon player. On start it writes the fixed captions, copies the
 * model's values into label and value text pairs, and spawns a character portrait whose animator
 * trigger depends on HP and satiety. OnStart reacts to data context changes, and to property
 * changes, so the elapsed-time text keeps refreshing while the model ticks. If the model is
 * already set when OnStart runs, OnStart applies it at once. The close button and the gamepad B
 * button both close the dialog.
 */
using System;
using System.Linq;
using WelneLio;
using WelneLio.Common;
using WelneLio.UI;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType(typeof(DungeonCharacterStatusDialogModel))]
	public class DungeonCharacterStatusDialog : DialogBase, IDataContextType, IAudioConsumer, IComposite
	{
		[SerializeField]
		private Text _titleText = null;
		[SerializeField]
		private GameObject _dramaActorContainer = null;

		[SerializeField]
		private Text _nameText = null;
		[SerializeField]
		private Text _levelText = null;

		[SerializeField]
		private StatusProperty _weapon = default(StatusProperty);
		[SerializeField]
		private StatusProperty _shield = default(StatusProperty);
		[SerializeField]
		private StatusProperty _accessory = default(StatusProperty);
		[SerializeField]
		private StatusProperty _arrow = default(StatusProperty);

		[SerializeField]
		private StatusProperty _power = default(StatusProperty);
		[SerializeField]
		private StatusProperty _offense = default(StatusProperty);
		[SerializeField]
		private StatusProperty _defense = default(StatusProperty);
		[SerializeField]
		private StatusProperty _exp = default(StatusProperty);

		[SerializeField]
		private StatusProperty _nextExp = default(StatusProperty);
		[SerializeField]
		private StatusProperty _turn = default(StatusProperty);
		[SerializeField]
		private StatusProperty _time = default(StatusProperty);

		[SerializeField]
		private CommonButton _closeButton = null;

		/// <summary>
		/// Portrait instance made by CreateDramaCharacter, kept so that a rebind destroys the old
		/// portrait before creating the next one instead of stacking them in the container.
		/// </summary>
		private GameObject _actorObject = null;

		/// <summary>
		/// Pairs a caption Text with its value Text so each status row is serialized as one unit;
		/// StartInternal fills the captions once and SetBindingThis fills the values.
		/// </summary>
		[Serializable]
		private struct StatusProperty
		{
			[SerializeField]
			private Text _label;
			[SerializeField]
			private Text _value;

			public Text Label { get { return _label; } set { _label = value; } }
			public Text Value { get { return _value; } set { _value = value; } }
		}

		#region IDataContextType

		Type IDataContextType.DataContextType
		{
			get { return typeof(DungeonCharacterStatusDialogModel); }
		}

		public DungeonCharacterStatusDialogModel ViewModel
		{
			get { return (DungeonCharacterStatusDialogModel)DataContext; }
		}

		#endregion

		private void OnStart()
		{
			// ValueChangedの購読
			DataContextChanged
				.Subscribe(dc =>
				{
					// A cleared data context leaves the previously shown values on screen rather
					// than blanking them.
					if (ViewModel == null) return;

					this.SetBindingThis(this.ViewModel);

					this.SetElapsedTime(this.ViewModel == null ? default(TimeSpan) : this.ViewModel.ElapsedTime);
				});

			// PropertyChangedの購読
			SourcePropertyChangedEvent.Subscribe(value =>
				{
					switch (value.EventArgs.PropertyName)
					{
						// Only ElapsedTime triggers a redraw here; the model sets its other values
						// once in its constructor, so a full rebind on data context change covers
						// them.
						case nameof(DungeonCharacterStatusDialogModel.ElapsedTime):
							this.SetElapsedTime(this.ViewModel == null ? default(TimeSpan) : this.ViewModel.ElapsedTime);
							break;
						case nameof(DungeonCharacterStatusDialogModel.Weapon):
							break;
						case nameof(DungeonCharacterStatusDialogModel.Shield):
							break;
						case nameof(DungeonCharacterStatusDialogModel.Accessory):
							break;
						case nameof(DungeonCharacterStatusDialogModel.Arrow):
							break;
						case nameof(DungeonCharacterStatusDialogModel.Power):
							break;
						case nameof(DungeonCharacterStatusDialogModel.Offense):
							break;
						case nameof(DungeonCharacterStatusDialogModel.Defense):
							break;
						case nameof(DungeonCharacterStatusDialogModel.Exp):
							break;
						case nameof(DungeonCharacterStatusDialogModel.NextExp):
							break;
						case nameof(DungeonCharacterStatusDialogModel.ElapsedTurns):
							break;
					}
				});

			// DataContextの値がすでに入っていたら反映する
			if (ViewModel != null)
			{
				// Applies a data context that is already present when OnStart runs, so the view
				// does not wait for a later change to show anything.
				this.SetBindingThis(this.ViewModel);
				this.SetElapsedTime(this.ViewModel == null ? default(TimeSpan) : this.ViewModel.ElapsedTime);
			}
		}

		/// <summary>
		/// Base setup runs first, then the bindings, then scaling, the open sound and the captions;
		/// captions and values live in separate Text fields, so their relative order does not
		/// matter.
		/// </summary>
		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			ScreenSetting.SetDialogScale(this);

			this.Play(SoundEffects.SystemOpenDialog);

			// ステータス画面の固定文言
			this._titleText.text = TermDefinition.DungeonCharacterStatusDialog.Title;
			this._weapon.Label.text = TermDefinition.DungeonCharacterStatusDialog.Weapon;
			this._shield.Label.text = TermDefinition.DungeonCharacterStatusDialog.Shield;
			this._accessory.Label.text = TermDefinition.DungeonCharacterStatusDialog.Accessory;
			this._arrow.Label.text = TermDefinition.DungeonCharacterStatusDialog.Arrow;
			this._power.Label.text = TermDefinition.DungeonCharacterStatusDialog.Power;
			this._offense.Label.text = TermDefinition.DungeonCharacterStatusDialog.Attack;
			this._defense.Label.text = TermDefinition.DungeonCharacterStatusDialog.Defense;
			this._exp.Label.text = TermDefinition.DungeonCharacterStatusDialog.ExperiencePoint;
			this._nextExp.Label.text = TermDefinition.DungeonCharacterStatusDialog.TillNextLevelExperience;
			this._turn.Label.text = TermDefinition.Common.NumberOfTurns;
			this._time.Label.text = TermDefinition.Common.ElapsedTime;
			this._closeButton.Label = TermDefinition.Common.Close;
			this._closeButton.Sound = SoundEffects.SystemCancel;

			// The controller comes from the shared data bag, and the registration is tied to
			// this.Disposables, so the B-button handler ends with the dialog.
			var gamePadController = this.GetDataBagValue<GamePadController>();
			gamePadController.ClickButtonDown(GamePadController.Button.B, this._closeButton, this.Disposables, () => this.Close(), true);
		}

		/// <summary>
		/// Rewrites every value text from the model and recreates the portrait; it runs on each
		/// data context change and once at start if a model is present.
		/// </summary>
		private void SetBindingThis(DungeonCharacterStatusDialogModel value)
		{
			this.CreateDramaCharacter(value);

			// キャラステータス
			this._nameText.text = value.Player.Name;
			// For example, LevelValue 12 becomes "Lv 12".
			this._levelText.text = string.Format("Lv {0}", value.Player.LevelValue);

			// 武器や防具の値
			this._weapon.Value.text = value.Weapon;
			this._shield.Value.text = value.Shield;
			this._accessory.Value.text = value.Accessory;
			this._arrow.Value.text = value.Arrow;

			// 力
			this._power.Value.text = value.Power.Format();
			// The power value turns orange when the fraction's Top and Bottom differ and is white
			// when they match.
			this._power.Value.color = (value.Power.Top != value.Power.Bottom) ? new Color(1, 0.5f, 0) : Color.white;

			// 攻撃・防御・経験値
			this._offense.Value.text = value.Offense.ToSeparateString();
			this._defense.Value.text = value.Defense.ToSeparateString();
			this._exp.Value.text = value.Exp.ToSeparateString();

			// 次のレベルに行くまでの経験値
			this._nextExp.Value.text = value.NextExp.ToSeparateString();

			// 経過ターン数
			this._turn.Value.text = value.ElapsedTurns.ToSeparateString();
		}

		/// <summary>
		/// Loads the actor prefab under "Drama/" plus ActorPath into the container, shifts it so
		/// that its face image sits at the container's origin, and then picks an animator trigger
		/// from the player's state.
		/// </summary>
		private void CreateDramaCharacter(DungeonCharacterStatusDialogModel value)
		{
			if (_actorObject != null)
			{
				WelneLio.UI.Controls.AsyncFrameworkElement.Destroy(_actorObject);
			}

			var path = "Drama/" + value.ActorPath;
			_actorObject = InGame.UnityUtils.CreateUIView(path, _dramaActorContainer);
			var faceImages = _actorObject.GetComponentsInChildren<Image>(true); // 子階層にインスペクタで初期値Nonが設定されているスプライトも含まれるので対象とはしない
			// Prefers the first image whose name contains "Face" and falls back to the last image
			// in the hierarchy.
			var targetImage = faceImages.Where(x => x.name.Contains("Face")).FirstOrDefault();
			if (targetImage == null)
			{
				targetImage = faceImages.LastOrDefault();
			}
			// Negating the face's local position moves the whole actor so that the face lands at
			// the origin; for example, a face at (40, 120) puts the actor at (-40, -120).
			_actorObject.transform.localPosition = -targetImage.transform.localPosition;  // アクターのポジション補正
			_actorObject.transform.localScale = Vector3.one;

			// アニメーターが存在していたらアニメーション
			var animator = _actorObject.GetComponent<Animator>();
			if (animator != null)
			{
				// Triggers are chosen by position in the animator's parameter list, so reordering
				// the controller's parameters changes which animation plays.
				var parameters = animator.parameters.Select(x => x.name).ToArray();

				var player = value.Player;
				// The checks run in a fixed order: full HP with full satiety wins first, and both
				// alerts together beat either alone. For example, an HP alert with normal satiety
				// reaches the third branch.
				if (player.IsFullHp && player.Satiety == player.MaxSatiety)
				{
					animator.SetTrigger(parameters[9]); // 暗い
				}
				else if (player.IsAlertHp && player.IsAlertSatiety)
				{
					animator.SetTrigger(parameters[5]); // 本気
				}
				else if (player.IsAlertHp)
				{
					animator.SetTrigger(parameters[7]); // HPが減ってるとき
				}
				else if (player.IsAlertSatiety)
				{
					animator.SetTrigger(parameters[8]); // 空腹が減ってるとき
				}
				else
				{
					animator.SetTrigger(parameters[1]); // 普通
				}
			}
		}

		/// <summary>
		/// The same formatter is used for the initial value and for every ElapsedTime change
		/// notification.
		/// </summary>
		private void SetElapsedTime(TimeSpan value)
		{
			this._time.Value.text = value.FormatDigital();
		}
	}
}
