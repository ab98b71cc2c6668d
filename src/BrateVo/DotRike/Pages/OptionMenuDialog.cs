/*
 * Builds and runs the options menu dialog: a list of actions the player can pick with a tap or the
 * game pad, such as purchase, sound, sign-in, language and credits. When a model is bound,
 * SetBindingThis fills the list view from CreateContentModels, and CreateContentModel gives each
 * menu entry a label and a SelectedAction delegate chosen by the entry's Discriminator. Several
 * actions close the dialog with a specific OptionMenuDialogResult, and others open further dialogs
 * or run coroutines. CreditIterator and SelectLanguageIterator run as coroutines that wait on
 * child dialogs. The client config is saved when the dialog closes or the app pauses or quits.
 */
using GeneratedCommon;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using TaskNavigation;
using TaskNavigation.Navigatables.Dialogs;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages {
	/// <summary>
	/// The dialog returns an OptionMenuDialogResult. Close() with no argument is used by the close
	/// button, the B button, Support and HowToPlay, while other entries close with BackStartup,
	/// Opening, Ending or ChangeLanguageAndStartUp.
	/// </summary>
	[DataContextType(typeof(OptionMenuDialogModel))]
	public class OptionMenuDialog : ResultDialogBase<OptionMenuDialogResult>, IDataContextType, IDialogUser, IAudioConsumer, IComposite {
		[UnityEngine.SerializeField] UnityEngine.UI.Text _titleText;
		[UnityEngine.SerializeField] UnityEngine.UI.ScrollRect _scrollRect;
		[UnityEngine.SerializeField] ListView _contentListView;
		[UnityEngine.SerializeField] BrateVo.DotRike.UI.CommonButton _closeButton;
		[UnityEngine.SerializeField] BrateVo.DotRike.UI.CommonButton _backTitleButton;
		/// <summary>
		/// Holds the music that was playing when the dialog opened, so CreditIterator can switch
		/// back to it after the credits have played the title music.
		/// </summary>
		WelneLio.Audio.IPlayList _currentBgm;

		Type IDataContextType.DataContextType { get { return typeof(OptionMenuDialogModel); } }
		public OptionMenuDialogModel ViewModel { get { return (OptionMenuDialogModel)this.DataContext; } }

		void OnStart() {
			// Rebinds whenever a new model is assigned. The null check skips a cleared data
			// context.
			this.DataContextChanged
				.Subscribe(dc => {
					if (this.ViewModel == null) return;
					this.SetBindingThis(this.ViewModel);
				});
			this.SourcePropertyChangedEvent
				.Subscribe(value => {
					switch (value.EventArgs.PropertyName) {
						case nameof(this.ViewModel.IsLiveBroadcasting):
							break;
						case nameof(this.ViewModel.IsSignin):
							break;
						case nameof(this.ViewModel.UsePushNotifications):
							break;
					}
				});
			
			// Covers a model that was assigned before start, because DataContextChanged only
			// reports later changes.
			if (this.ViewModel != null) this.SetBindingThis(this.ViewModel);

		}
		protected override void StartInternal() {
			base.StartInternal();
			// OnStart runs after the base start, so the subscriptions exist before the static
			// labels and input bindings below are set.
			this.OnStart();

			ScreenSetting.SetDialogScale(this);
			this.Play(SoundEffects.SystemOpenDialog);
			// Captured here, before any menu action can change the music.
			_currentBgm = this.GetCurrentBgm();
			// static params.
			_titleText.text = TermDefinition.OptionMenuDialog.Title;
			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;
			_backTitleButton.Label = TermDefinition.Common.GoBackTitle;
			// The back-to-title button closes with BackStartup, which tells the caller to return
			// to the startup flow.
			this.Disposables.Add(_backTitleButton.Click.Subscribe(() => this.Close(OptionMenuDialogResult.BackStartup)));

			var controller = this.GetDataBagValue<GamePadController>();

			// The game pad B button is mapped onto the close button and closes the dialog with no
			// result value.
			controller.ClickButtonDown(GamePadController.Button.B, _closeButton, this.Disposables, () => this.Close(), true);
			// Game pad scrolling reports a list index. The item at that index is cast back to its
			// content model and its SelectedAction is run, which is the same path as a click on
			// the item.
			this.Disposables.Add(new UI.GamePadScroll(controller, _scrollRect, 
				index => {
					var model = (OptionMenuContentModel)_contentListView.ItemsSource[index];
					model.SelectedAction(model);
				}));
		}

		void SetBindingThis(OptionMenuDialogModel value) {
			
			// When the hide-ad-banner state changes, the whole list is rebuilt from
			// GetOptionMenuItems so the entries match the new state. The subscription lives in
			// DataContextDisposables, so it ends with this model.
			this.DataContextDisposables.Add(value.HideAdBannerChanged
				.Subscribe(_ => _contentListView.DataContext = this.CreateContentModels(value).ToArray()));
			// Initial fill. ToArray fixes the items so that index lookups from the game pad scroll
			// hit the same objects the list shows.
			_contentListView.DataContext = this.CreateContentModels(value).ToArray();
			this.DataContextDisposables.Add(_contentListView.ItemClicked
				.Subscribe(m => {
					m.SelectedAction(m);
				}));

			var suspend = this.GetDataBagValue<ISuspend>();
			// Settings are saved both on app pause or quit and on dialog closing, so toggles such
			// as push notifications persist even if the app is suspended with the dialog open.
			this.DataContextDisposables.Add(suspend.PausedOrQuitted.Subscribe(() => value.SaveClientConfig()));
			this.DataContextDisposables.Add(this.Closing.Subscribe(() => value.SaveClientConfig()));
			
			var helpManager = this.GetDataBagValue<HelpManager>();
			// The help is started without being awaited, so binding never waits on it.
			helpManager.PlayHelpAsync(2006).FireAndForget();
		}
		
		IEnumerable<OptionMenuContentModel> CreateContentModels(OptionMenuDialogModel model) {
			// This is lazy. Each call re-runs GetOptionMenuItems and creates fresh content models.
			return model.GetOptionMenuItems().Select(x => this.CreateContentModel(model, x));
		}

		/// <summary>
		/// The label defaults to the item title, and the guide button stays empty except for the
		/// sign-in entry. Each case sets selectedAction, so the model below always gets a delegate
		/// or the method throws.
		/// </summary>
		OptionMenuContentModel CreateContentModel(OptionMenuDialogModel model, OptionMenu item) {
			Action<OptionMenuContentModel> selectedAction;
			string label = item.Title;
			string controllerGuideButton = string.Empty;

			switch (item.Discriminator) {
				case OptionMenuType.HideAdBanner:
					selectedAction = _ => {
						var vm = this.GetDataBagValue<DialogModelFactory>().CreatePurchase(
							model.HideAdBannerProductMaster, TermDefinition.PurchaseDialog.ConfirmPurchaseHideAdBannerFormat, TermDefinition.ConfirmWatchMovieRewardDialog.ResultTextFormat);
						this.GetDialogGroup().ShowAsync<bool>(vm).OnSuccess(r => {
							// Banner removal is unlocked only when the purchase dialog returns
							// true.
							if (r) model.HideAdBanner();
						});
					};
					break;
				case OptionMenuType.SoundSetting:
					selectedAction = _ => {
						var vm = this.GetDataBagValue<DialogModelFactory>().CreateSoundSetting();
						this.GetDialogGroup().ShowAsync(vm).FireAndForget();
					};
					break;
				case OptionMenuType.SocialSignin:
					// The title acts as a format, filled by IsSignin.Format so the label reflects
					// the current sign-in state.
					label = model.IsSignin.Format(item.Title);
					controllerGuideButton = "Controller";
					
					selectedAction = m => OnSocialButtonClick(model, m, item.Title);
					break;
				case OptionMenuType.PushNotification:
					label = model.UsePushNotifications.Format(item.Title);
					
					// Toggling updates the label of the passed item in place rather than
					// rebuilding the list.
					selectedAction = m => {
						model.ToggleUsePushNotifications();
						m.Label = model.UsePushNotifications.Format(item.Title);
					};
					break;
				case OptionMenuType.Support:
					selectedAction = _ => {
						var vm = this.GetDataBagValue<DialogModelFactory>().CreateSupportMenu((OptionMenuSupport)item);
						this.GetDialogGroup().ShowAsync(vm).FireAndForget();
						// The support dialog is shown first, then this dialog closes without
						// waiting for it.
						this.Close();
					};
					break;
				case OptionMenuType.Credit:
					selectedAction = _ => {
						TaskHelper.StartCoroutine(CreditIterator(), null).FireAndForget();
					};
					break;
				case OptionMenuType.Opening:
					selectedAction = _ => this.Close(OptionMenuDialogResult.Opening);
					break;
				case OptionMenuType.Ending:
					selectedAction = _ => this.Close(OptionMenuDialogResult.Ending);
					break;
				case OptionMenuType.Restore:
					selectedAction = _ => this.GetDataBagValue<IAPManager>().RestorePurchases();
					break;
				case OptionMenuType.Everyplay:
					selectedAction = _ => Everyplay.Show();
					break;
				case OptionMenuType.OpenUrl:
					selectedAction = _ => UnityEngine.Application.OpenURL(((OptionMenuOpenUrl)item).Url);
					break;
				case OptionMenuType.HowToPlay:
					selectedAction = _ => {
						var vm = this.GetDataBagValue<DialogModelFactory>().CreateHowToPlay(TermDefinition.OptionMenuDialog.HowToPlay, ((OptionMenuHowToPlay)item).Items);
						this.GetDialogGroup().ShowAsync(vm).FireAndForget();
						this.Close();
					};
					break;
				case OptionMenuType.SelectLanguage:
					// The language label is computed once here from the current display name.
					// After a confirmed change, the dialog closes instead of relabelling.
					var localizationManager = this.GetDataBagValue<LocalizationManager>();
					label = GetLanguageLabel(localizationManager);
					selectedAction = _ => TaskHelper.StartCoroutine(SelectLanguageIterator(localizationManager), null).FireAndForget();
					break;
				default:
					// Any discriminator without a case throws, so a new menu type needs a case
					// here.
					throw new Exception("想定外のオプションタイプです" + item.Discriminator);
			}

			return new OptionMenuContentModel(label, selectedAction, controllerGuideButton);
		}
		System.Collections.IEnumerator CreditIterator() {
			// The fade runs while the coroutine goes on. After half a second, the BGM stops and
			// the title music starts.
			AudioConsumerExtensions.FadeOut(this, WelneLio.Audio.AudioCategories.Bgm, TimeSpan.FromSeconds(0.5)).Then(_ => {
				this.Stop(WelneLio.Audio.AudioCategories.Bgm);
				this.Play(Musics.BgmTitle);
			});

			// ホームのUIとオプションダイアログを非表示にする
			ShowHomeAndOptionDialog(false);
			var vm = this.GetDataBagValue<DialogModelFactory>().CreateCreditTitle(false);
			// The coroutine waits for the credits dialog. Afterwards the home UI comes back, and
			// the BGM fades out and is replaced by the music saved in _currentBgm.
			yield return this.GetDialogGroup().ShowAsync(vm).Then(_ => {
				ShowHomeAndOptionDialog(true);

				this.FadeOut(WelneLio.Audio.AudioCategories.Bgm).Then(_1 => {
					this.Stop(WelneLio.Audio.AudioCategories.Bgm);
					this.Play(_currentBgm);
				});
			});
		}
		/// <summary>
		/// Shows or hides everything behind the credits: the ad banner if an AdManager exists, this
		/// dialog through its animator and foreground alpha, the current home page's foreground and
		/// background, and the sprite camera view object.
		/// </summary>
		void ShowHomeAndOptionDialog(bool isEnabled) {
			var adManager = this.GetDataBagValue<AdManager>();
			if (adManager != null) {
				if (isEnabled) adManager.ShowAdBanner();
				else adManager.HideAdBanner();
			}

			this.Animator.enabled = isEnabled;
			this.ForegroundCanvasGroup.alpha = isEnabled ? 1 : 0;

			// This method expects the current page of the group navigator to be the home page.
			var page = this.MainSceneBase.GroupNavigator.CurrentPage as Home.HomePage;
			page.Foreground.alpha = isEnabled ? 1 : 0;
			page.Background.alpha = isEnabled ? 1 : 0;

			var spriteStudioCamera = this.GetDataBagValue<UnityEngine.Transform>("SpriteStudioCameraView");
			spriteStudioCamera.gameObject.SetActive(isEnabled);
		}

		System.Collections.IEnumerator SelectLanguageIterator(LocalizationManager manager) {
			var vm = this.GetDataBagValue<DialogModelFactory>().CreateLanguageSelection(manager);
			// The coroutine waits for the language selection dialog and reads its LanguageMaster
			// result.
			var t = this.GetDialogGroup().ShowAsync<LanguageMaster>(vm);
			yield return t;
			var languageMaster = t.Result;

			if (languageMaster.Code == manager.LanguageCode) yield break; // 今の言語と同一なら何もしない

			var message = string.Format(TermDefinition.OptionMenuDialog.ConfirmChangeLanguageMessageFormat, languageMaster.Name);
			// A yes/no confirmation is built from the chosen language name.
			var confirm = this.GetDialogGroup().ShowAsync(message, CommonDialogMode.YesNo);
			yield return confirm;
			if (confirm.Result) {
				// The new code is saved before closing with ChangeLanguageAndStartUp, so the
				// restart the caller performs picks up the new language.
				manager.SaveLanguageCodeSetting(languageMaster.Code);
				this.Close(OptionMenuDialogResult.ChangeLanguageAndStartUp);
			}
		}

		void OnSocialButtonClick(OptionMenuDialogModel dialogModel, OptionMenuContentModel contentModel, string format) {
			var socialController = this.GetDataBagValue<BrateVo.DotRike.SocialController>();
			// Signed in means sign out, otherwise sign in. In both cases the label is reformatted
			// from the resulting state.
			if (dialogModel.IsSignin) {
				socialController.SignOutAsync().OnSuccess(() => {
					contentModel.Label = dialogModel.IsSignin.Format(format);
				}).FireAndForget();
			}
			else {
				OnSignIn(socialController, contentModel, format).FireAndForget();
			}
		}
		System.Threading.Tasks.Task OnSignIn(BrateVo.DotRike.SocialController socialController, OptionMenuContentModel contentModel, string format) {
			return socialController.SignIn(true).Then(t => {
				// Unity's overloaded equality makes a destroyed component compare equal to null,
				// so the label is left alone if the dialog was destroyed during sign-in.
				if (this == null) return;
				// The bool result of SignIn fills the label format directly.
				contentModel.Label = t.Result.Format(format);
			});
		}
		
		string GetLanguageLabel(LocalizationManager localizationManager) => string.Format(TermDefinition.OptionMenuDialog.ChangeLanguageSettingFormat,
			localizationManager.CurrentLanguageDisplayName);
	}
}
