/*
 * Shows a support menu whose entries are OptionMenuContentModel items, each carrying the action to
 * run when it is chosen by click or by gamepad scroll. An FAQ entry appears only when the model
 * has document items; it opens a how-to-play dialog and closes this menu. The other three entries
 * open a mail draft through a mailto URL. Each draft body joins a per-entry template with app and
 * device details. StartAsync plays a help sequence from HelpManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Data;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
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
	/// サポートメニュー
	/// </summary>
	[DataContextType(typeof(SupportMenuDialogModel))]
	public class SupportMenuDialog : DialogBase, IDataContextType, IDialogUser, IComposite, IAudioConsumer
	{
		#region SerializeField
		[SerializeField]
		private Text _titleText;

		[SerializeField]
		private ScrollRect _scrollRect;

		//コンテンツリスト
		[SerializeField]
		private ListView _contentListView;

		[SerializeField]
		private CommonButton _closeButton;

		#endregion

		#region プロパティ

		Type IDataContextType.DataContextType => typeof(SupportMenuDialogModel);

		public SupportMenuDialogModel ViewModel => (SupportMenuDialogModel)DataContext;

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
						
			_titleText.text = TermDefinition.SupportMenuDialog.Title;

			_closeButton.Label = TermDefinition.Common.Close;
			_closeButton.Sound = SoundEffects.SystemCancel;

			//ゲームパッドのキーバインドを行う
			var game = this.GetDataBagValue<GamePadController>();

			//Ｂボタン(ハードウェア側での決定)でキャンセルを実行する
			game.ClickButtonDown(GamePadController.Button.B, _closeButton, Disposables, () => Close(), true); ;

			// This gamepad handler lives on Disposables for the whole dialog and looks up the
			// index in whatever ItemsSource the current binding set.
			Disposables.Add(new GamePadScroll(game, _scrollRect, (int index) =>
			{
				var model = (OptionMenuContentModel)_contentListView.ItemsSource[index];
				model.SelectedAction(model);
			}));
		}

		protected override Task StartAsync(CancellationToken ct)
		{
			var helpManger = this.GetDataBagValue<HelpManager>();
			// The start task is HelpManager's playback task for the id given here.
			return helpManger.PlayHelpAsync(2008);
		}

		private void SetBindingThis(SupportMenuDialogModel value)
		{
			// Entries are rebuilt on each binding from the model's current DocumentItems, and
			// ToArray runs the iterator once, so each action closure is created only once per
			// binding.
			var contentModels = CreateContentModels(value).ToArray();
			_contentListView.DataContext = contentModels;

			DataContextDisposables.Add(_contentListView.ItemClicked.Subscribe<OptionMenuContentModel>(m => m.SelectedAction(m)));
		}

		private IEnumerable<OptionMenuContentModel> CreateContentModels(SupportMenuDialogModel model)
		{
			if (model.DocumentItems != null)
			{
				// The FAQ action starts showing the help dialog without awaiting it and then
				// closes this menu immediately.
				yield return new OptionMenuContentModel(
					TermDefinition.SupportMenuDialog.Faq,
					m =>
					{
						var helpDialog = this.GetDataBagValue<DialogModelFactory>().CreateHowToPlay(
							TermDefinition.SupportMenuDialog.Faq,
							model.DocumentItems);

						this.GetDialogGroup()
							.ShowAsync(helpDialog)
							.FireAndForget();

						// メニューは消す
						Close();
					},
					string.Empty);
			}

			// Each mail entry passes its own label as the subject, so the mail subject matches the
			// button text.
			yield return new OptionMenuContentModel(
				TermDefinition.SupportMenuDialog.OpinionAndRequestButtonLabel,
				m =>
				{
					SendMail(m.Label, TermDefinition.SupportMenuDialog.MailTemplate1);
				},
				string.Empty);

			yield return new OptionMenuContentModel(
				TermDefinition.SupportMenuDialog.GameRelatedProblemButtonLabel,
				m =>
				{
					SendMail(m.Label, TermDefinition.SupportMenuDialog.MailTemplate2);
				},
				string.Empty);

			yield return new OptionMenuContentModel(
				TermDefinition.SupportMenuDialog.InGamePurchaseRelatedProblemButtonLabel,
				m =>
				{
					SendMail(m.Label, TermDefinition.SupportMenuDialog.MailTemplate3);
				},
				string.Empty);
		}

		private static void SendMail(string subject, string bodyHeader)
		{
			// The body is the entry's template, a blank line, and then the user info block.
			var body = $"{bodyHeader}\n\n{UserInfo}";
			var mailto = "game-support@support.example";

			// Subject and body are percent-encoded so that spaces, newlines and ampersands don't
			// break the mailto query; the address is inserted as it stands.
			subject = Uri.EscapeDataString(subject);
			body = Uri.EscapeDataString(body);
			Application.OpenURL($"mailto:{mailto}?subject={subject}&body={body}");
		}

		/// <summary>
		/// Built anew on each read by filling the format with the product name, version, build
		/// number, device model and operating system.
		/// </summary>
		private static string UserInfo =>
			string.Format(
				TermDefinition.SupportMenuDialog.UserInfoFormat,
				Application.productName,
				Application.version,
				BuildNumber.GetBuildNumber(),
				SystemInfo.deviceModel,
				SystemInfo.operatingSystem);

		#endregion

	}

	public class SupportMenuDialogModel : BindableBase
	{
		public SupportMenuDialogModel(OptionMenuSupport optionMenuSupport)
		{
			// If FaqItems is null, DocumentItems stays null and the FAQ entry is left out of the
			// menu.
			this.DocumentItems = optionMenuSupport.FaqItems;
		}

		public DocumentItem[] DocumentItems { get; private set; }
	}
}
