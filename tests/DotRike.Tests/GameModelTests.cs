using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages;
using GeneratedCommon.Dependency;
using GeneratedCommon.Serialization.Json;
using TimeServerStandIn;
using UnityStandIn;
using WelneLio.Resource;
using WelneLio.Resource.Unity;
using WelneLio.Storage;
using Xunit;

namespace DotRike.Tests
{
	/// <summary>A game model on a temporary save folder, with the masters of Resources.</summary>
	public sealed class TestGame : IDisposable
	{
		/// <summary>
		/// Every GameModel that Open creates gets this key. A second Open on the same folder uses
		/// the same key, so it can read the encrypted save written by the first.
		/// </summary>
		public const string AesKey = "0123456789abcdef0123456789abcdef";
		public static readonly string DataPath = FindDataPath();
		/// <summary>
		/// A new GUID for each instance gives every TestGame its own save folder, so one test never
		/// sees another's data. The folder is not created here.
		/// </summary>
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "dotrike-" + Guid.NewGuid().ToString("N"));

		static string FindDataPath()
		{
			// Walks up from the test binaries' folder until one holds Resources/Prefabs.tsv. If
			// the root is reached without finding it, the exception fails the static initializer,
			// and TestGame cannot be used.
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "Resources", "Prefabs.tsv")))
					return dir.FullName;
			throw new DirectoryNotFoundException("Resources");
		}

		public GameModel Open()
		{
			HostPaths.Set(DataPath, Folder);
			var game = new GameModel(new LocalFolderStorage(Folder), new LocalFolderStorage(Path.Combine(Folder, "Cache")), new JsonSerializerFactory(), AesKey);
			var masters = new RawDataResourceProvider(new AssetBundleResourceProvider { RootPath = "Masters" });
			// The masters are loaded first, blocking on the task with Wait, and only then is
			// LoadAll called.
			game.LoadMastersAsync(masters, game.Serializer, CancellationToken.None).Wait();
			game.LoadAll();
			return game;
		}

		/// <summary>The save of a player who has seen the opening and cleared the tutorial, as the game writes it: START leads home.</summary>
		public TestGame PastTheTutorial()
		{
			HostPaths.Set(DataPath, Folder);
			// If the folder already exists, nothing is written. A repeated call therefore keeps
			// the save that is already there.
			if (Directory.Exists(Folder))
				return this;
			var game = new GameModel(new LocalFolderStorage(Folder), new LocalFolderStorage(Path.Combine(Folder, "Cache")), new JsonSerializerFactory(), MainScene.AesKey);
			game.LoadMastersAsync(new RawDataResourceProvider(new AssetBundleResourceProvider { RootPath = "Masters" }), game.Serializer, CancellationToken.None).Wait();
			game.LoadAll();
			game.DungeonModel.SetOpeningRead();
			// If the masters have no tutorial dungeon, .Value throws here.
			var tutorial = game.DungeonModel.FindTutorialDungeonMasterId().Value;
			var clear = new AdventureResult(dungeonMasterId: tutorial, characterMasterId: 1, date: DateTimeOffset.UtcNow);
			// The result is linked to the masters before it is recorded. The Result helper below
			// does the same for every result it builds.
			clear.SetRepository(game.Masters);
			game.DungeonModel.AddAdventureResult(DungeonResultType.GameClear, clear);
			// SaveAll writes everything to the folder and the model is then dropped. The UI tests
			// start the whole game over this save.
			game.SaveAll();
			return this;
		}

		public void Dispose()
		{
			if (Directory.Exists(Folder))
				Directory.Delete(Folder, true);
		}
	}

	public class GameModelTests : FrameTests, IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so each test gets its own TestGame and
		/// starts from an empty save.
		/// </summary>
		readonly TestGame _test = new TestGame();
		readonly GameModel _game;

		public GameModelTests() => _game = _test.Open();

		/// <summary>
		/// Deletes this test's save folder when xUnit disposes the test.
		/// </summary>
		void IDisposable.Dispose() => _test.Dispose();

		[Fact]
		public void PlayerDataIsSavedEncryptedAndLoadedByANewGameModel()
		{
			_game.ItemModel.AddGold(1234);
			_game.CharacterModel.UnlockCharacter(2);
			_game.ReadDramaModel.SetDramaAsRead(DramaCategory.Help, 1, 1);

			// The file is read right after the changes, with no explicit save. Its raw bytes must
			// not contain the gold amount as readable text.
			var file = File.ReadAllBytes(Path.Combine(_test.Folder, "SyncResult", "SyncResult.dat1"));
			// A second GameModel on the same folder must decrypt the save and restore the gold,
			// the unlocked character and the read drama.
			var again = _test.Open();

			Assert.DoesNotContain("1234", Encoding.UTF8.GetString(file));
			Assert.Equal(1234, again.ItemModel.Gold.Item);
			Assert.True(again.CharacterModel.IsUnlocked(2));
			Assert.False(again.ReadDramaModel.IsUnread(DramaCategory.Help, 1, 1));
		}

		[Fact]
		public void OptionsSavedBeforeAnyChangeReloadAsTheDefaults()
		{
			_game.OptionModel.SaveClientConfig();
			var again = _test.Open().OptionModel;

			Assert.Equal((1f, 1f, true, false, false, true),
				(again.BgmVolume, again.SeVolume, again.IsSignin, again.IsLeftHanded, again.IsDashModeDisabled, again.UsePushNotifications));
		}

		[Fact]
		public void ItemsAreBoughtWithGoldAndSoldForTheirPrice()
		{
			var potion = _game.Masters.GetShop(1);
			// With no gold the purchase fails. 120 gold then buys exactly two potions and leaves
			// 20, so each potion costs 50.
			Assert.False(_game.ShopModel.BuyItem(potion, 1));
			_game.ItemModel.AddGold(120);

			Assert.True(_game.ShopModel.BuyItem(potion, 1));
			Assert.True(_game.ShopModel.BuyItem(potion, 1));
			Assert.False(_game.ShopModel.BuyItem(potion, 1));

			var bought = _game.ItemModel.BaggageItems.Items.ToArray();
			Assert.Equal(new[] { 601, 601 }, bought.Select(x => x.ItemMasterId));
			// Each bought copy gets its own item id, even though both share master 601.
			Assert.Equal(2, bought.Select(x => x.Id).Distinct().Count());
			Assert.Equal(20, _game.ItemModel.Gold.Item);

			_game.ItemModel.SellItem(bought[0].Id);

			Assert.Single(_game.ItemModel.BaggageItems.Items);
			// Selling one potion adds its master's selling price, for argument 0, to the 20 gold
			// left.
			Assert.Equal(20 + _game.Masters.GetItem(601).GetSellingPrice(0), _game.ItemModel.Gold.Item);
		}

		[Fact]
		public void JustOnceShopItemsAreSoldOnceAndTheBagHasACapacity()
		{
			_game.ItemModel.AddGold(10000);
			// Dungeon 2 is cleared before checking that shop entry 2 is on sale. Once bought, that
			// entry leaves SellingItems.
			_game.DungeonModel.AddAdventureResult(DungeonResultType.GameClear, Result(2));
			var sword = _game.Masters.GetShop(2);
			Assert.Contains(sword, _game.ShopModel.SellingItems);

			_game.ShopModel.BuyItem(sword, 1);

			Assert.DoesNotContain(sword, _game.ShopModel.SellingItems);
			var capacity = _game.CharacterModel.GetBaggageCapacity(1);
			// The storehouse gets capacity + 1 items, ids starting at 100. Moving all of them to
			// the bag fails. Moving capacity - 1 of them makes IsBaggageFull true, so the bag
			// already held one item.
			_game.ItemModel.ResetStorehouseItem(Enumerable.Range(100, capacity + 1).Select(x => new Item(x, 501, 0)).ToArray());
			var stored = _game.ItemModel.StorehouseItems.Items.Select(x => x.Id).ToArray();
			Assert.False(_game.ItemModel.MoveToBaggage(1, stored));
			Assert.True(_game.ItemModel.MoveToBaggage(1, stored.Take(capacity - 1).ToArray()));
			Assert.True(_game.ItemModel.IsBaggageFull(1));
		}

		AdventureResult Result(int dungeon, int gold = 0, int floor = 5)
		{
			var result = new AdventureResult(dungeonMasterId: dungeon, characterMasterId: 1, gold: gold, completedFloorNumber: floor, date: DateTimeOffset.UtcNow);
			result.SetRepository(_game.Masters);
			return result;
		}

		[Fact]
		public void ClearingADungeonRecordsItAndUnlocksWhatDependsOnIt()
		{
			// A new save has only dungeons 1 and 2 open, and character 3 locked.
			Assert.Equal(new[] { 1, 2 }, _game.DungeonModel.DungeonItems.Where(x => x.IsUnlocked).Select(x => x.Id));
			Assert.False(_game.CharacterModel.IsUnlocked(3));

			_game.DungeonModel.AddAdventureResult(DungeonResultType.GameClear, Result(2, gold: 300));
			// A clear and then a game over on dungeon 2 give an achieved count of 1 and a play
			// count of 2. The completed floor stays 5 from the clear, not 2 from the later run.
			_game.DungeonModel.AddAdventureResult(DungeonResultType.GameOver, Result(2, floor: 2));

			Assert.Equal(new[] { 1, 2, 3, 5 }, _game.DungeonModel.DungeonItems.Where(x => x.IsUnlocked).Select(x => x.Id));
			Assert.True(_game.CharacterModel.IsUnlocked(3));
			Assert.Equal((1, 2, 5), (_game.DungeonModel.GetAchievedCount(2), _game.DungeonModel.GetTotalPlayCount(2), _game.DungeonModel.GetCompletedFloorNumber(2)));
			Assert.Equal(300, _game.ItemModel.Gold.Item);
			Assert.Equal(new[] { 1, 2 }, _game.Repository.DungeonLineupIds.Items.Select(x => x.Value));
			Assert.True(_game.DungeonModel.TryStartFromCheckpoint(2, out _));
		}

		[Fact]
		public void DungeonRewardsAreGivenOnce()
		{
			var gift = _game.DungeonModel.GetDungeonReward(2, 5);
			_game.DungeonModel.OpenDungeonReward(gift.Id);
			// Opening the same reward twice still adds only one item 102. After that,
			// GetDungeonReward(2, 5) returns null.
			_game.DungeonModel.OpenDungeonReward(gift.Id);

			Assert.Null(_game.DungeonModel.GetDungeonReward(2, 5));
			Assert.Equal(new[] { 102 }, _game.ItemModel.StorehouseItems.Items.Select(x => x.ItemMasterId));
		}

		[Fact]
		public void ExpeditionsTakeTicketsAndBringRewardsOnTheServerDate()
		{
			using var ntp = new NtpServer();
			TimeService.NtpServers = new[] { ntp.Host };
			TimeService.NtpPort = ntp.Port;
			// With no ticket, StartExpedition returns null. After 2 tickets are added, one start
			// spends one of them.
			Assert.Null(_game.ExpeditionModel.StartExpedition(1, new ExpeditionCharacter(ExpeditionCharacterType.Slash, 1)));
			_game.ExpeditionModel.AddExpeditionTicket(2);

			var current = _game.ExpeditionModel.StartExpedition(1, new ExpeditionCharacter(ExpeditionCharacterType.Slash, 1));
			Assert.Equal(1, _game.ExpeditionModel.ExpeditionTicket.Item);
			Assert.Equal(1, current.ExpeditionMasterId);
			Assert.True(_game.ExpeditionModel.TryGetExpeditionCompleteInstantlyDate(out var now));
			// The server date must be within a minute of the local clock.
			Assert.InRange((now - DateTimeOffset.UtcNow).Duration(), TimeSpan.Zero, TimeSpan.FromMinutes(1));
			Assert.True(_game.ExpeditionModel.ConfirmTime());

			// Each reward becomes an Item with id 0 and its master's id. The storehouse must then
			// hold exactly those masters, in the same order.
			var result = _game.ExpeditionModel.FinishExpedition(x => new Item(0, x.Id, 0), now);

			Assert.NotEmpty(result.Rewards);
			Assert.Equal(result.Rewards.Select(x => x.ItemMasterId), _game.ItemModel.StorehouseItems.Items.Select(x => x.ItemMasterId));
			Assert.Null(_game.ExpeditionModel.CurrentExpedition.Item);
			// The instant completion used one of the daily allowance.
			Assert.Equal(_game.Masters.ExpeditionSettingMaster.CompleteInstantlyLimit - 1, _game.ExpeditionModel.GetCompleteInstantlyRemainingCount());
			Assert.True(_game.ExpeditionModel.IsUnlocked(2));
		}

		[Fact]
		public void GalleryCountsItemsAndDramasAreReadOnce()
		{
			_game.ItemModel.AddGold(50);
			_game.ShopModel.BuyItem(_game.Masters.GetShop(1), 1);
			_game.ReadDramaModel.SetDramaAsRead(DramaCategory.HintFromFairy, 2, 0);
			// Marking the same drama read twice stores only one entry. The gallery count is 1
			// after one potion is bought.
			_game.ReadDramaModel.SetDramaAsRead(DramaCategory.HintFromFairy, 2, 0);

			Assert.Equal(1, _game.GalleryModel.GetGalleryCurrentCount());
			Assert.Single(_game.Repository.ReadDramas.Items);
			// A null third argument asks about the drama as a whole. Drama 2 is read, but drama 1
			// of the same category is not.
			Assert.False(_game.ReadDramaModel.IsUnread(DramaCategory.HintFromFairy, 2, null));
			Assert.True(_game.ReadDramaModel.IsUnread(DramaCategory.HintFromFairy, 1, null));
		}
	}
}
