/*
 * Forms the home screen's single access point to the GameModel's child models. Each property reads
 * through to the current game state rather than caching it. It turns change events into Unit
 * streams for the view, starts and finishes expeditions for the last selected character, gives
 * that character bread, and opens gifts, saving the whole game after each gift. Trophy checks are
 * also routed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using WelneLio.Inventories;
using WelneLio.Randoms;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
	/// <summary>
	/// ホーム画面のモデル。GameModel の子モデルへの窓口で、最後に選んだキャラクターで遠征やパンを扱います。
	/// </summary>
	public class HomePageModel
	{
		readonly GameModel _game;

		public HomePageModel(GameModel gameModel)
		{
			_game = gameModel;
		}

		/// <summary>
		/// Every property below reads through _game on each call, so the values are always current.
		/// </summary>
		public MasterRepository Masters => _game.Masters;

		public DungeonModel DungeonModel => _game.DungeonModel;

		public ItemModel ItemModel => _game.ItemModel;

		public HomeModel HomeModel => _game.HomeModel;

		public GalleryModel GalleryModel => _game.GalleryModel;

		public ReadDramaModel ReadDramaModel => _game.ReadDramaModel;

		public ShopModel ShopModel => _game.ShopModel;

		public ExpeditionModel ExpeditionModel => _game.ExpeditionModel;

		/// <summary>最後に選んだキャラクター (選んでいなければ最初の解放済みキャラクター)。</summary>
		public CharacterMaster LatestSelectedCharacterMaster => Masters.GetCharacter(_game.CharacterModel.LatestSelectedCharacterId);

		#region 所持金・新着

		public INotifyItemChangedItem<int> Gold => ItemModel.Gold;

		/// <summary>道具屋に新しい商品があるか。</summary>
		public bool IsNewSellingItem => ShopModel.SellingItems.Any(x => x.IsNew);

		/// <summary>道具屋の品揃えが変わると流れます。</summary>
		public IObservable<Unit> SellingItemChanged => ShopModel.SellingItemChanged.Select(_ => Unit.Default);

		/// <summary>新しく入れるようになったダンジョンがあるか。</summary>
		public bool IsNewDungeonItem => DungeonModel.DungeonItems.Any(x => x.IsNew);

		/// <summary>ダンジョンの記録 (解放) が変わると流れます。</summary>
		public IObservable<Unit> DungeonItemChanged => DungeonModel.UnlockedChanged.Select(_ => Unit.Default);

		#endregion

		#region 遠征

		public CurrentExpedition CurrentExpedition => ExpeditionModel.CurrentExpedition.Item;

		/// <summary>遠征の残り時間 (遠征していなければ null、終わっていれば負)。</summary>
		public TimeSpan? RemainingTime => CurrentExpedition?.RemainingTime;

		public int ExpeditionTicket => ExpeditionModel.ExpeditionTicket.Item;

		/// <summary>倉庫がいっぱいか (遠征の報酬は倉庫に入ります)。</summary>
		public bool StorehouseIsFull()
		{
			// Count() enumerates the storehouse. It is full at or above capacity: with a capacity
			// of 50, 50 items already counts as full.
			return ItemModel.StorehouseItems.Items.Count() >= ItemModel.StorehouseCapacity;
		}

		/// <summary>最後に選んだキャラクターを遠征に出します。チケットが足りなければ null。</summary>
		public CurrentExpedition StartExpedition(int expeditionMasterId)
		{
			// The expedition character is always of the Slash type, paired with the last selected
			// character's master id.
			var character = new ExpeditionCharacter(ExpeditionCharacterType.Slash, LatestSelectedCharacterMaster.Id);
			return ExpeditionModel.StartExpedition(expeditionMasterId, character);
		}

		/// <summary>端末の時刻を確かめます (null: 確かめられない、false: 時刻がずれている)。</summary>
		public bool? ConfirmTime()
		{
			return ExpeditionModel.ConfirmTime();
		}

		/// <summary>遠征を終えて報酬を倉庫に入れます。instantlyDate を渡すと即完了 (回数に数えます)。遠征していないか即完了の上限なら null。</summary>
		public ExpeditionResult FinishExpedition(DateTimeOffset? instantlyDate)
		{
			// With no expedition running, this returns null before any random generator or factory
			// is created.
			var current = CurrentExpedition;
			if (current == null)
				return null;
			var expeditionMaster = current.ExpeditionMaster;
			// One generator is created per call and shared by every item the factory creates while
			// this expedition is finished.
			var random = new XorshiftRandom();
			return ExpeditionModel.FinishExpedition(x => InGame.DungeonItemFactory.Create(expeditionMaster, x, random), instantlyDate);
		}

		public bool TryGetExpeditionCompleteInstantlyDate(out DateTimeOffset dateTime)
		{
			return ExpeditionModel.TryGetExpeditionCompleteInstantlyDate(out dateTime);
		}

		#endregion

		#region 妖精のパン

		public bool CanAcquisitionBread => ItemModel.CanAcquisitionBread;

		public IObservable<bool> CanAcquisitionBreadChanged => ItemModel.CanAcquisitionBreadChanged;

		public bool IsBaggageFull => ItemModel.IsBaggageFull(LatestSelectedCharacterMaster.Id);

		public ItemMaster BreadItem => Masters.DungeonSettingMaster.BreadItemMaster;

		/// <summary>パンを最後に選んだキャラクターの持ち物に入れます。</summary>
		public void AddBread()
		{
			ItemModel.AddBread(LatestSelectedCharacterMaster.Id);
		}

		#endregion

		#region 贈り物・トロフィー

		/// <summary>まだ開けていない、期限内の一度きりの贈り物。</summary>
		public IEnumerable<GiftMaster> OneTimeGifts => HomeModel.OneTimeGifts.ToArray();

		/// <summary>一度きりの贈り物を開けて (中身は倉庫へ)、保存します。</summary>
		public void OpenOneTimeGift(GiftMaster giftMaster)
		{
			// Every opened gift is saved right away, so a gift already opened stays opened if the
			// rest of the sequence is interrupted.
			HomeModel.OpenOneTimeGift(giftMaster.Id);
			_game.SaveAll();
		}

		/// <summary>今日の贈り物がまだなら、その贈り物と (サーバーの) 日時。</summary>
		public bool TryGetDailyGift(out GiftMaster giftMaster, out DateTimeOffset dateTime)
		{
			return HomeModel.TryGetDailyGift(out giftMaster, out dateTime);
		}

		/// <summary>今日の贈り物を開けて (中身は倉庫へ)、保存します。</summary>
		public void OpenDailyGift(DateTimeOffset dateTime)
		{
			// As with one-time gifts, the game is saved right after the daily gift is opened.
			HomeModel.OpenDailyGift(dateTime);
			_game.SaveAll();
		}

		/// <summary>トロフィーを得られるダンジョンを踏破していれば、トロフィーを得ます。得たら true。</summary>
		public bool TryAcquireTrophy()
		{
			// SetAcquireTrophy runs only after CanAcquireTrophy returns true, so a call when
			// nothing is earned changes no state.
			if (!HomeModel.CanAcquireTrophy())
				return false;
			HomeModel.SetAcquireTrophy();
			return true;
		}

		#endregion
	}
}
