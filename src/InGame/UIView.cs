/*
 * Drives the dungeon HUD. Init connects player and dungeon observables to texts, sliders and count
 * animators, and adds each subscription to DataContextDisposables. The satiety and HP handlers
 * store alert flags, and the per-frame Update reads them to blink the texts between red and white
 * every 1.4 seconds. In tutorial dungeons, item and equipment changes start or cancel the keypad's
 * item-button navigation, depending on whether an owned category is left unequipped. The class
 * also shows the time-attack clock and builds the drama skip button.
 */
using System;
using System.Linq;
using System.Threading;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Common;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace InGame
{
	public class UIView : CommonView
	{
		[SerializeField]
		private Text _floorLabelText = null;
		[SerializeField]
		private Text _floorValueText = null;
		[SerializeField]
		private Text _levelLabelText = null;
		[SerializeField]
		private Text _levelValueText = null;
		[SerializeField]
		private Slider _expSlider = null;
		[SerializeField]
		private Text _hpLabelText = null;
		[SerializeField]
		private Text _hpValueText = null;
		[SerializeField]
		private Slider _hpSlider = null;
		[SerializeField]
		private Text _goldValueText = null;
		[SerializeField]
		private Text _satietyValueText = null;

		[SerializeField]
		private CanvasGroup _elapsedTimeGroup = null;
		[SerializeField]
		private Text _elapsedTimeLabelText = null;
		[SerializeField]
		private Text _elapsedTimeValueText = null;

		[SerializeField]
		private Text _crystalCountText = null;
		[SerializeField]
		private Animator _crystalCountAnimator = null;
		[SerializeField]
		private Text _itemCountText = null;
		[SerializeField]
		private Animator _itemCountAnimator = null;
		[SerializeField]
		private Text _arrowCountText = null;
		[SerializeField]
		private Animator _arrowCountAnimator = null;

		[SerializeField]
		private Image _menuIconImage = null;

		/// <summary>
		/// Alert colour; Update compares text colours against it to decide which way to toggle.
		/// </summary>
		private Color _red = new Color32(0xff, 0x65, 0x65, 0xff);
		private bool _isHpAlert = false;
		private bool _isSatietyAlert = false;
		/// <summary>
		/// Seconds accumulated toward the next blink; it is reset to 0 when the HP alert begins, so
		/// the first blink comes 1.4 seconds later.
		/// </summary>
		private float _elapsedTime = 0;

		protected override void StartInternal()
		{
			base.StartInternal();
			_floorLabelText.text = "FLOOR";
			_levelLabelText.text = "Lv";
			_hpLabelText.text = "HP";
			_elapsedTimeLabelText.text = "TIME";
		}

		/// <summary>
		/// Stored for ShowElapsedTime, so Init must run before that method is called.
		/// </summary>
		private Dungeon _dungeon;

		/// <summary>
		/// LocalDungeonの組み立て終わった後などに呼ばれる
		/// </summary>
		public void Init(Dungeon dungeon, Player player, bool isReplaying, MainSystem sys)
		{
			_dungeon = dungeon;

			_menuIconImage.SetSprite(AssetBundleAssetLoader.Load<Sprite>(BundlePath.GetMenuIconCharacterImagePath(dungeon.CharacterMaster.ImageId)), false);

			// 満腹度
			int prevSatiety = 0;
			// The closure captures prevSatiety starting at 0, so the first notification can never
			// post a hunger message.
			DataContextDisposables.Add(player.ObserveSatietyDataChanged.Subscribe(satietyData =>
			{
				int satiety = satietyData.Satiety;
				int maxSatiety = satietyData.MaxSatiety;

				this._satietyValueText.text = satiety + "%";

				// 満腹度減少でメッセージ
				if (prevSatiety > satiety)
				{
					// Messages fire only when satiety drops to exactly 20 or 0. For example, 21 to
					// 20 posts the notice with its sound, but 22 to 19 posts nothing.
					switch (satiety)
					{
						case 20:
							sys.Message(TermDefinition.DungeonPage.NoticeHungry);
							sys.Play(SoundEffects.PlayerHungry);
							break;

						case 0:
							sys.Message(TermDefinition.DungeonPage.WarningHungry);
							break;
					}
				}

				prevSatiety = satiety;

				// 満腹度アラート
				bool isSatietyAlert = 100f * satiety / maxSatiety <= sys.DungeonSettingMaster.PlayerSatietyAlertThreshold;

				// 満腹度アラート解除で色を戻す
				if (_isSatietyAlert && !isSatietyAlert)
				{
					_satietyValueText.color = Color.white;
				}
				_isSatietyAlert = isSatietyAlert;
			}));

			// レベル
			DataContextDisposables.Add(player.ObserveLevelChanged.Subscribe(level =>
			{
				_levelValueText.text = level.ToString();
			}));
			DataContextDisposables.Add(player.ObserveExpGaugeChanged.Subscribe(expFillAmount =>
			{
				this._expSlider.value = expFillAmount;
			}));

			// HP
			DataContextDisposables.Add(player.ObserveHpDataChanged.Subscribe(hpData =>
			{
				// Multiplying by 1f forces float division; for example, 30 of 120 fills 0.25.
				_hpSlider.value = 1f * hpData.Hp / hpData.MaxHp;
				_hpValueText.text = string.Format("{0}/{1}", hpData.Hp.ToSeparateString(), hpData.MaxHp.ToSeparateString());

				// HPアラート
				bool isHpAlert = 1f * hpData.Hp / hpData.MaxHp <= (sys.DungeonSettingMaster.PlayerHpAlertThreshold / 100f);

				var fill = _hpSlider.fillRect.GetComponent<Image>();
				// HPアラート設定で色を変える
				if (isHpAlert)
				{
					// Colours and the blink timer change only on entering the alert, so repeated
					// HP notifications during an alert do not restart the blink.
					if (!this._isHpAlert)
					{
						fill.color = Color.red;
						this._hpLabelText.color = this._red;
						this._hpValueText.color = this._red;

						this._elapsedTime = 0;
					}
				}
				// HPアラート解除で色を戻す
				else if (_isHpAlert)
				{
					fill.color = Color.white;
					this._hpLabelText.color = Color.white;
					this._hpValueText.color = Color.white;
				}

				// At 0 HP the text stays red, and Update stops blinking HP because the slider
				// value is 0.
				if (hpData.Hp == 0)
				{
					this._hpLabelText.color = this._hpValueText.color = this._red;
				}
				this._isHpAlert = isHpAlert;
			}));

			// アイテム数
			DataContextDisposables.Add(player.ObserveItemCountChanged.Subscribe(itemCount =>
			{
				this._itemCountText.text = string.Format("{0}/{1}", itemCount, player.ItemMaxCount);
				this._itemCountAnimator.SetTrigger("Active");

				if (sys.IsTutorialDungeon)
				{
					bool can = CanEquipped(player);
					if (can)
					{
						sys.KeyPad.StartNavigationItemButton(sys.OptionModel.IsLeftHanded);
					}
					else
					{
						sys.KeyPad.CancelNavigationItemButton();
					}
				}
			}));

			// The equipment subscription exists only in tutorial dungeons, and it can only cancel
			// navigation, never start it.
			if (sys.IsTutorialDungeon)
			{
				DataContextDisposables.Add(player.ObserveEquipmentChanged.Subscribe(equipItem =>
				{
					bool can = CanEquipped(player);
					if (can) { return; }

					sys.KeyPad.CancelNavigationItemButton();
				}));
			}

			// クリスタル数
			DataContextDisposables.Add(player.ObserveCrystalsCountChanged.Subscribe(count =>
			{
				this._crystalCountText.text = string.Format("{0}/{1}", count, player.CrystalMaxCount);
				this._crystalCountAnimator.SetTrigger("Active");
			}));

			// 矢の本数
			UpdateArrowCount(player.EquippedArrow != null ? player.EquippedArrow.Value : 0);
			DataContextDisposables.Add(player.ObserveArrowCountChanged.Subscribe(count =>
			{
				UpdateArrowCount(count);
				this._arrowCountAnimator.SetTrigger("Active");
			}));

			// 所持金
			DataContextDisposables.Add(player.Gold.Subscribe(gold =>
			{
				this._goldValueText.text = gold.ToSeparateString();
			}));

			DataContextDisposables.Add(dungeon.ObserveFloorNumberChanged.Subscribe(floorNumber =>
			{
				_floorValueText.text = floorNumber.ToString();
			}));

			// The clock runs only in time-attack dungeons that are not being replayed, and its
			// text refreshes once per second.
			if (dungeon.IsTimeAttack)
			{
				if (!isReplaying)
				{
					_elapsedTimeGroup.gameObject.SetActive(true);
					AddIntervalUpdateForDataContext(() =>
					{
						_elapsedTimeValueText.text = sys.ElapsedTime.Value.FormatDigital();
					}, TimeSpan.FromSeconds(1));
				}
			}
		}

		/// <summary>
		/// Returns true when a weapon, shield or bow item is held but its slot is empty; &amp;&amp;
		/// binds tighter than ||, so each pair is tested separately.
		/// </summary>
		private bool CanEquipped(Player player)
		{
			bool isWeapon = player.Items.Any(x => x.Type == ItemCategoryType.Weapon);
			bool isShield = player.Items.Any(x => x.Type == ItemCategoryType.Shield);
			bool isArrow = player.Items.Any(x => x.Type == ItemCategoryType.Bow);
			bool can = isWeapon && player.EquippedWeapon == null ||
					isShield && player.EquippedShield == null ||
					isArrow && player.EquippedArrow == null;
			return can;
		}

		public void ShowElapsedTime(bool enabled)
		{
			if (_dungeon.IsTimeAttack)
			{
				_elapsedTimeGroup.gameObject.SetActive(enabled);
			}
		}

		private void UpdateArrowCount(int count)
		{
			// Hides the whole counter container when no arrows remain.
			_arrowCountText.transform.parent.gameObject.SetActive(0 < count);
			_arrowCountText.text = string.Format(TermDefinition.DungeonPage.RemainderArrowFormat, count);
		}

		/// <summary>
		/// ドラマのスキップも可能なボタン
		/// ダンジョンとは関係ないが、ダンジョンにのみ必要な処理なのでここにある
		/// </summary>
		/// <param name="isDebug"></param>
		/// <param name="dstCt"></param>
		public CommonButton CreateSkipButton(bool isDebug, CancellationToken srcCt, out CancellationToken dstCt)
		{
			var cts = srcCt.ToCancellationTokenSourceOneWay();
			CommonButton button = null;
			if (isDebug)
			{
				button = UnityUtils.CreateButton(MainScene.Current.UpperPanel.gameObject, "スキップ(debug)", type: UnityUtils.DevelopmentButtonType.Small);
				// クリック以外にスキップはない。画面上からスキップしてください

				DataContextDisposables.Add(button.Click.Subscribe(_ =>
				{
					cts.Cancel();
				}));
			}
			else
			{
				//ドラマのスキップボタン
				button = CreateSkipButton();

				// DramaViewがまだ生成されていない状態で追加する必要があるので、1frame待つ
				TaskHelper.DelayFrame(1).OnSuccess(() =>
				{
					// The registration is tied to DataContextDisposables, so it ends with the
					// HUD's data context.
					this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.Button.Start, button, DataContextDisposables, () => cts.Cancel(), true);
				}).FireAndForget();
			}
			dstCt = cts.Token;
			return button;
		}

		private CommonButton CreateSkipButton()
		{
			var skipButton = DramaView.CreateSkipButton(MainScene.Current.UpperPanel.gameObject);
			var imgGrp = skipButton.GetComponent<ImageGroup>();
			// The button starts fully transparent and then fades to opaque over one second.
			imgGrp.CrossFadeAlpha(0f, 0f, true);
			imgGrp.CrossFadeAlpha(1f, 1f, false);

			return skipButton;
		}

		/// <summary>
		/// While any alert is active, the HUD flips alert colours every 1.4 seconds. Subtracting
		/// 1.4 rather than zeroing keeps the period steady despite frame overshoot; for example,
		/// 1.43 leaves 0.03.
		/// </summary>
		public void Update()
		{
			if (_isHpAlert || _isSatietyAlert)
			{
				this._elapsedTime += Time.deltaTime;

				if (_elapsedTime >= 1.4f)
				{
					bool isHpBlinking = _isHpAlert && _hpSlider.value > 0;

					if (isHpBlinking)
					{
						var hpNextValue = this._hpValueText.color == this._red ? Color.white : this._red;
						this._hpLabelText.color = hpNextValue;
						this._hpValueText.color = hpNextValue;
					}

					if (_isSatietyAlert)
					{
						if (isHpBlinking)
						{
							// When both alerts blink, satiety copies the HP label colour so that
							// both flash in step.
							this._satietyValueText.color = this._hpLabelText.color;
						}
						else
						{
							this._satietyValueText.color = this._satietyValueText.color == this._red ? Color.white : this._red;
						}
					}
					this._elapsedTime -= 1.4f;
				}
			}
		}
	}
}
