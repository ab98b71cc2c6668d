/*
 * Lets the player set music and sound-effect volume. The two sliders write straight through
 * SoundSettingDialogModel to an OptionModel. Settings are saved when the dialog closes or when the
 * app is paused or quit. With a gamepad connected, up and down move a cursor between the two
 * volume rows, and left and right step the selected slider by 0.05. These bindings are all added
 * to DataContextDisposables when a model is bound.
 */
using System;
using System.Linq;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using BrateVo.Drama;
using BrateVo.Drama.Views.Unity;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// サウンド設定Dialog
	/// </summary>
	[DataContextType(typeof(SoundSettingDialogModel))]
	public class SoundSettingDialog : DialogBase, IDataContextType, IDialogUser, IComposite, IAudioConsumer
	{
		#region SerializeField

		[SerializeField]
		private Text _titleText;

		//ボリューム項目
		[SerializeField]
		private Selectable[] _volumeSelectables;

		//BGMラベル
		[SerializeField]
		private Text _bgmLabelText;

		//BGMスライダー
		[SerializeField]
		private Slider _bgmSlider;

		//SEラベル
		[SerializeField]
		private Text _seLabelText;

		//SEスライダー
		[SerializeField]
		private Slider _seSlider;

		[SerializeField]
		private CommonButton _closeButton;

		#endregion

		#region プロパティ

		Type IDataContextType.DataContextType => typeof(SoundSettingDialogModel);

		public SoundSettingDialogModel ViewModel { get { return (SoundSettingDialogModel)DataContext; } }

		//現在選択している項目（０：BGM　１：SE）
		private int _cursor;

		#endregion

		#region メソッド

		private void OnStart()
		{
			this.DataContextChanged
				.Subscribe(dc =>
				{
					if (ViewModel == null)
					{
						return;
					}
					SetBindingThis(ViewModel);
				});

			this.SourcePropertyChangedEvent
				.Subscribe(value =>
				{
					var e = value.EventArgs;
					var propName = e.PropertyName;
				});

			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();

			ScreenSetting.SetDialogScale(this);

			this.Play(SoundEffects.SystemOpenDialog);

			_titleText.text = TermDefinition.SoundSettingDialog.Title;
			_bgmLabelText.text = TermDefinition.SoundSettingDialog.BackgroundMusic;
			_seLabelText.text = TermDefinition.SoundSettingDialog.SoundEffect;
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;
		}

		private void SetBindingThis(SoundSettingDialogModel value)
		{
			// Sliders start from the model's current volumes; every later slider change flows back
			// through the model's setters.
			_bgmSlider.value = value.BgmVolume;
			_seSlider.value = value.SeVolume;

			DataContextDisposables.Add(_bgmSlider.OnValueChangedAsObservable().Subscribe(v =>
			{
				value.BgmVolume = v;
			}));

			DataContextDisposables.Add(_seSlider.OnValueChangedAsObservable().Subscribe(v =>
			{
				value.SeVolume = v;
			}));

			// Saving on pause or quit, as well as on Closing, keeps slider changes if the app is
			// suspended while the dialog is still open.
			var suspends = this.GetDataBagValue<ISuspend>();
			DataContextDisposables.Add(suspends.PausedOrQuitted.Subscribe(() =>
			{
				value.SaveClientConfig();
			}));
			DataContextDisposables.Add(Closing.Subscribe(() =>
			{
				value.SaveClientConfig();
			}));

			{
				//ゲームパッドのキーバインドを行う
				var game = this.GetDataBagValue<GamePadController>();

				//Ｂボタン(ハードウェア側での決定)でキャンセルを実行する
				game.ClickButtonDown(GamePadController.Button.B, _closeButton, DataContextDisposables, () => Close(), true);

				//スティック入力で上下左右を実行
				if (GamePadController.IsConnected)
				{
					// Up subtracts 1 and down adds 1; AddCursor clamps the result to 0 or 1, the
					// BGM row and then the SE row.
					DataContextDisposables.Add(game.Up.On.Subscribe(() => AddCursor(-1)));

					DataContextDisposables.Add(game.Down.On.Subscribe(() => AddCursor(1)));

					DataContextDisposables.Add(game.Right.On.Subscribe(() => ChangeVolume(value, 0.05f)));

					DataContextDisposables.Add(game.Left.On.Subscribe(() => ChangeVolume(value, -0.05f)));

					// Adding 0 keeps the cursor where it is but selects its row, so the BGM row is
					// highlighted when the dialog first binds.
					AddCursor(0);
				}
			}
		}

		//カーソル
		private int Cursor => _cursor;

		/// <summary>
		/// カーソルを移動させる
		/// </summary>
		/// <param name="val"></param>
		private void AddCursor(int val)
		{
			// The cursor is clamped, not wrapped: from 1, another down stays at 1, and from 0, up
			// stays at 0. The upper bound expects _volumeSelectables to hold at least two entries.
			_cursor += val;
			if (_cursor < 0)
			{
				_cursor = 0;
			}
			else if (_cursor >= 2)
			{
				_cursor = 1;
			}

			_volumeSelectables[_cursor].Select();
		}

		private void ChangeVolume(SoundSettingDialogModel model, float val)
		{
			//カーソルが1だとSE
			switch (this.Cursor)
			{
				case 0:
					//BGM
					_bgmSlider.value += val;
					break;
				case 1:
					//SE
					_seSlider.value += val;
					break;
				default:

					break;

			}
		}

		#endregion

	}

	public class SoundSettingDialogModel : DisposeOnDetachingBindableBase
	{

		/// <summary>
		/// All volume properties read and write this OptionModel directly, and this class keeps no
		/// copies of the values.
		/// </summary>
		private OptionModel _optionModel;

		public SoundSettingDialogModel(OptionModel optionModel)
		{
			this._optionModel = optionModel;
		}
		public float BgmVolume
		{
			get
			{
				return _optionModel.BgmVolume;
			}

			set
			{
				_optionModel.BgmVolume = value;
			}
		}

		public float SeVolume
		{
			get
			{
				return _optionModel.SeVolume;
			}
			set
			{
				_optionModel.SeVolume = value;
			}
		}

		public float VoiceVolume
		{
			get
			{
				return _optionModel.VoiceVolume;
			}
			set
			{
				_optionModel.VoiceVolume = value;
			}
		}

		//サウンドオプション情報保存
		public void SaveClientConfig()
		{
			_optionModel.SaveClientConfig();
		}

	}
}
