/*
 * Binds the home view to HomePageModel and keeps gold, new-item marks, bread availability and the
 * expedition's remaining time up to date through change streams and a one-second timer. When the
 * page starts, a coroutine shows the one-time gifts one after another, then today's gift, and then
 * tries to award a trophy. The awaitable methods pass straight through to the view, which resolves
 * them when the player picks a destination. The dialog group is created in Awake so it already
 * exists when the gift coroutine shows dialogs.
 */
using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using TaskNavigation.Behaviours;
using UnityEngine;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ホーム画面のページ。ホームのビューにモデルを結び付けて所持金・新着・遠征の残り時間・パンの有無を表示し続け、
	/// 入ったときに贈り物とトロフィーを渡します。ビューで選ばれた行き先 (ダンジョン、遠征の結果、タイトル) を待たせます。
	/// </summary>
	[DataContextType(typeof(HomePageModel))]
	public class HomePage : PageViewBase<MainScene>, IDataContextType, IDialogUser, IAudioConsumer, IComposite
	{
		[SerializeField]
		HomeView _view;

		[SerializeField]
		CanvasGroup _foreground;

		[SerializeField]
		CanvasGroup _background;

		Type IDataContextType.DataContextType => typeof(HomePageModel);

		public HomePageModel ViewModel => (HomePageModel)DataContext;

		/// <summary>ボタンやダイアログの層 (オープニングなどを見せる間は消します)。</summary>
		public CanvasGroup Foreground => _foreground;

		/// <summary>背景の層。</summary>
		public CanvasGroup Background => _background;

		HomeViewBase View => _view;

		public Task<DungeonGroupModelParameter> AwaitClickDungeonButton(CancellationToken ct) => View.AwaitClickDungeonButton(ct);

		public Task<ExpeditionResult> AwaitExpeditionFinished(CancellationToken ct) => View.AwaitExpeditionFinished(ct);

		public Task AwaitStartUp(CancellationToken ct) => View.AwaitStartUp(ct);

		/// <summary>
		/// The dialog group must exist before StartAsync runs, because GiftIterator calls
		/// GetDialogGroup.
		/// </summary>
		protected override void AwakeInternal()
		{
			base.AwakeInternal();
			CreateDialogGroup();
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			// The data context subscription lives as long as the page (Disposables), while the
			// bindings made by SetBinding live as long as one model (DataContextDisposables).
			Disposables.Add(DataContextChanged.Subscribe(x =>
			{
				if (ViewModel != null)
					SetBinding(ViewModel);
			}));
			if (ViewModel != null)
				SetBinding(ViewModel);
		}

		void SetBinding(HomePageModel model)
		{
			var view = View;
			view.DataContext = model;

			// Each value is pushed to the view once right away, then again whenever its change
			// stream fires.
			view.SetGold(model.Gold.Item);
			DataContextDisposables.Add(model.Gold.ItemUpdated().Subscribe(view.SetGold));

			view.SetIsNewSellingItem(model.IsNewSellingItem);
			DataContextDisposables.Add(model.SellingItemChanged.Subscribe(_ => view.SetIsNewSellingItem(model.IsNewSellingItem)));

			view.SetIsNewDungeonItem(model.IsNewDungeonItem);
			DataContextDisposables.Add(model.DungeonItemChanged.Subscribe(_ => view.SetIsNewDungeonItem(model.IsNewDungeonItem)));

			view.SetCanAcquisitionBread(model.CanAcquisitionBread);
			DataContextDisposables.Add(model.CanAcquisitionBreadChanged.Subscribe(_ => view.SetCanAcquisitionBread(model.CanAcquisitionBread)));

			// 遠征の残り時間は 1 秒ごとに
			DataContextDisposables.Add(model.ExpeditionModel.CurrentExpedition.ItemUpdated().Subscribe(_ => view.SetRemainingTime(model.RemainingTime)));
			// The remaining time is refreshed every second and also whenever the current
			// expedition changes, so a countdown keeps moving even when no model event fires.
			AddIntervalUpdateForDataContext(() => view.SetRemainingTime(model.RemainingTime), TimeSpan.FromSeconds(1), true);

			// ボタン、キャラクター、広告
			view.SetBinding(model, NavigationToken);
		}

		protected override Task StartAsync(CancellationToken ct)
		{
			var model = ViewModel;
			// Without a model the page starts with no gift dialogs; otherwise the gift coroutine
			// runs on this game object, bound to the token.
			return model == null ? Task.CompletedTask : TaskHelper.StartCoroutine(GiftIterator(model, ct), ct, gameObject);
		}

		/// <summary>ホームに入ったとき: 一度きりの贈り物、今日の贈り物を渡し、トロフィーを得られるなら得ます。</summary>
		IEnumerator GiftIterator(HomePageModel model, CancellationToken ct)
		{
			var factory = this.GetDataBagValue<DialogModelFactory>();
			// Each gift's dialog is awaited before the gift is marked opened, so gifts are shown
			// one at a time in order. Cancellation is checked before each one, and any gifts after
			// that point stay unopened.
			foreach (var gift in model.OneTimeGifts)
			{
				if (ct.IsCancellationRequested)
					yield break;
				yield return this.GetDialogGroup().ShowAsync(factory.CreateOneTimeGiftItem(gift), ct);
				model.OpenOneTimeGift(gift);
			}

			GiftMaster dailyGift;
			DateTimeOffset dateTime;
			// Today's gift is skipped if cancellation was requested; otherwise it is shown only
			// when the model reports one, and then opened with the date the model returned.
			if (!ct.IsCancellationRequested && model.TryGetDailyGift(out dailyGift, out dateTime))
			{
				yield return this.GetDialogGroup().ShowAsync(factory.CreateOneTimeGiftItem(dailyGift), ct);
				model.OpenDailyGift(dateTime);
			}

			// The trophy attempt runs after the gift steps even when cancellation stopped them,
			// and its result is ignored.
			model.TryAcquireTrophy();
		}
	}
}
