/*
 * End-to-end tests that load the main scene, tap through the title to the home screen and drive
 * each home feature. The helpers find interactable buttons by object name or visible label across
 * the PlayerLoop roots. They wait by running frames until a condition holds, and on failure they
 * report the currently visible texts. Each test owns a TestGame and a local NTP server that
 * TimeService is pointed at, and Dispose tears both down along with any host input connection.
 * Assertions check both the texts on screen and the HomePageModel state behind them.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BrateVo.DotRike;
using BrateVo.DotRike.Development;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Pages.Startup;
using BrateVo.DotRike.ResourceModel;
using GeneratedCommon.Dependency;
using TaskNavigation.Navigatables.Dialogs;
using WelneLio.UI.Controls;
using TimeServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	/// <summary>The home screen's jobs, reached from the start by the home buttons.</summary>
	public class HomeTests : FrameTests, IDisposable
	{
		readonly TestGame _test = new TestGame();
		readonly NtpServer _ntp = new NtpServer();

		public HomeTests()
		{
			// xUnit builds a new instance for each test, so every test reads time from its own
			// server.
			TimeService.NtpServers = new[] { _ntp.Host };
			TimeService.NtpPort = _ntp.Port;
		}

		void IDisposable.Dispose()
		{
			// Drops the pad connection that some tests open, so it does not carry into the next
			// test.
			HostInput.Connect(null);
			_ntp.Dispose();
			_test.Dispose();
		}

		/// <summary>
		/// SingleOrDefault gives null when there is no instance and throws when there are several,
		/// so it also checks uniqueness.
		/// </summary>
		static T Shown<T>() where T : Component => Object.FindObjectsOfType<T>().SingleOrDefault();

		/// <summary>
		/// Strips rich-text tags, so "&lt;b&gt;100G&lt;/b&gt;" compares as "100G".
		/// </summary>
		static string Plain(string text) => Regex.Replace(text ?? "", "<[^>]*>", "");

		/// <summary>
		/// Only texts active in the hierarchy count, so text on hidden objects cannot satisfy Wait.
		/// </summary>
		static string[] Texts() => Object.FindObjectsOfType<Text>().Where(x => x.gameObject.activeInHierarchy).Select(x => Plain(x.text)).ToArray();

		static bool Ready(Component c)
		{
			// A button inside a dialog counts only once layer 0 of the dialog's animator is in the
			// "Active" state, so no tap lands mid-animation. Buttons outside any dialog always
			// count.
			var dialog = c.GetComponentInParent<DialogBase>();
			return dialog == null || dialog.Animator.GetCurrentAnimatorStateInfo(0).IsName("Active");
		}

		/// <summary>
		/// A non-null within keeps only buttons whose nearest DialogBase is of that type, which
		/// excludes buttons outside dialogs.
		/// </summary>
		static Button[] Buttons(Type within) => PlayerLoop.Roots.SelectMany(x => x.GetComponentsInChildren<Button>())
			.Where(x => x.interactable && Ready(x) && (within == null || within.IsInstanceOfType(x.GetComponentInParent<DialogBase>()))).ToArray();

		/// <summary>The button of this name or label, else the button of a list row that shows this text beside it.</summary>
		static Button Find(string name, Type within) =>
			Buttons(within).LastOrDefault(x => x.name == name || x.GetComponentsInChildren<Text>().Any(t => Plain(t.text) == name))
			?? Buttons(within).LastOrDefault(x => x.GetComponentInParent<ListView>() != null && x.transform.parent.GetComponentsInChildren<Text>().Any(t => t.transform.parent == x.transform.parent && Plain(t.text) == name));

		/// <summary>Taps the button with this object name or label (in a view of type <paramref name="within"/>) once it can be tapped.</summary>
		static void Tap(string name, Type within = null)
		{
			Button button = null;
			// Find is retried each frame, and the lambda's assignment keeps the button it found.
			Assert.True(PlayerLoop.RunUntil(() => (button = Find(name, within)) != null), "no button " + name + ": " + string.Join("|", Texts()));
			button.OnPointerClick(null);
			// One frame lets the click's handlers run before the next step.
			PlayerLoop.Frame();
		}

		static void Wait(string text) => Assert.True(PlayerLoop.RunUntil(() => Texts().Contains(text)), "no text " + text + ": " + string.Join("|", Texts()));

		/// <summary>Starts the game (on the save of the test) and goes home.</summary>
		static HomePageModel StartAgain()
		{
			// Instantiates a fresh main scene. Whatever save exists is reused, which is how the
			// tests check data after NewPlayer.
			Object.Instantiate(Resources.Load<GameObject>("MainScene"));
			Tap("START");
			// Waits until the home page has a view model and the title page is gone.
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>()?.ViewModel != null && Shown<StartupTitlePage>() == null));
			PlayerLoop.Frame();
			return Shown<HomePage>().ViewModel;
		}

		/// <summary>Starts the game, goes home and takes the gifts of the first day (bread, 3 tickets, 100G).</summary>
		HomePageModel StartToHome()
		{
			// Skipping the tutorial lets START lead straight home.
			_test.PastTheTutorial();
			StartAgain();
			Tap("受け取る");
			// The second receive tap answers the daily present. Then every dialog must close and
			// 100G must show, the gold each test starts from.
			Wait("今日のプレゼント");
			Tap("受け取る");
			Assert.True(PlayerLoop.RunUntil(() => !Object.FindObjectsOfType<DialogBase>().Any()));
			Wait("100G");
			return Shown<HomePage>().ViewModel;
		}

		[Fact]
		public void InADevelopmentBuildTheOverlayOpensTheDebugSettingsWhoseButtonsAddGold()
		{
			try
			{
				// The flag is static, so finally resets it before other tests run.
				UnityEngine.Debug.isDebugBuild = true;
				var home = StartToHome();
				Shown<DebugInfoView>().GetComponentInChildren<Button>().OnPointerClick(null);
				Tap("+1,000G", typeof(DebugInfoDialog));
				// 100G start plus 1,000 gives 1,100.
				Wait("1,100G");
				Assert.Equal(1100, home.Gold.Item);
			}
			finally
			{
				UnityEngine.Debug.isDebugBuild = false;
			}
		}

		[Fact]
		public void TheShopSellsForGoldIntoTheBagAndRefusesWhenGoldLacks()
		{
			var home = StartToHome();
			Tap("shopButton");
			Tap("回復薬");
			Tap("購入");
			Wait("回復薬を購入しました！");
			Tap("OK");
			// 100G minus one 回復薬 leaves 50G, so each costs 50.
			Wait("50G");
			Assert.Equal(new[] { 601 }, home.ItemModel.BaggageItems.Items.Select(x => x.ItemMasterId));

			// The first repeat spends the last 50G and the second is refused, leaving two items
			// and 0 gold.
			Tap("回復薬");
			Tap("購入");
			Tap("回復薬");
			Tap("購入");
			Wait(TermDefinition.Common.NotEnoughGoldMessage);
			Assert.Equal(2, home.ItemModel.BaggageItems.Items.Count());
			Assert.Equal(0, home.Gold.Item);
		}

		[Fact]
		public void TheBagEquipsMovesAndSellsItemsAndAsksFirstForTheEquippedOne()
		{
			var home = StartToHome();
			var id = home.ItemModel.GetMaxItemId();
			// Ids above GetMaxItemId cannot clash. Masters 101 and 601 back the 木の剣 and 回復薬 rows
			// tapped next.
			home.ItemModel.AddBaggageItem(new[] { new Item(id + 1, 101, 0), new Item(id + 2, 601, 0) });
			Tap("itemButton");
			Tap("木の剣");
			Tap(TermDefinition.Common.Equipment);
			Assert.True(PlayerLoop.RunUntil(() => home.ItemModel.EquippedItemIds.Items.Contains((Id)(id + 1))));
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomeItemOperationDialog>() == null));

			Tap("回復薬");
			Tap(TermDefinition.HomeItemSelectionDialog.MoveToStorehouse);
			Assert.True(PlayerLoop.RunUntil(() => home.ItemModel.StorehouseItems.Items.Any(x => x.Id == id + 2)));
			Assert.DoesNotContain(home.ItemModel.BaggageItems.Items, x => x.Id == id + 2);
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomeItemOperationDialog>() == null));

			Tap("木の剣");
			Tap(TermDefinition.Common.Sell);
			// Selling the equipped sword asks for confirmation first. 100G plus the sale gives
			// 200G.
			Tap("はい");
			Tap("OK");
			Wait("200G");
			Assert.DoesNotContain(home.ItemModel.BaggageItems.Items, x => x.Id == id + 1);
		}

		[Fact]
		public void AnExpeditionTakesATicketShowsItsTimeAndFinishedGivesItsReward()
		{
			var home = StartToHome();
			Tap("expeditionButton");
			Tap("近くの草原");
			Tap(TermDefinition.Common.Decide);
			Wait(TermDefinition.ExpeditionProgressDialog.Complete);
			// The remaining time must not read zero, and 29:50 to 29:59 shows a fresh 30-minute
			// countdown.
			Assert.DoesNotContain(string.Format(TermDefinition.ExpeditionProgressDialog.RemainderTimeFormat, TimeSpan.Zero.Format()), Texts());
			// The first day's 3 tickets minus one.
			Assert.Equal(2, home.ExpeditionTicket);
			Assert.Equal(1, home.CurrentExpedition.ExpeditionMasterId);
			Assert.Contains(Texts(), x => Regex.IsMatch(x, "^29:5[0-9]$"));

			Tap(TermDefinition.ExpeditionProgressDialog.Complete);
			Assert.True(PlayerLoop.RunUntil(() => Shown<ExpeditionProgressDialog>() == null));
			// Without a watched reward movie, Complete closes the dialog but leaves the expedition
			// running.
			Assert.NotNull(home.CurrentExpedition);

			// With the reward marked as watched, Complete ends the expedition, clearing
			// CurrentExpedition and putting rewards in the storehouse.
			MainScene.Current.GetDataBagValue<AdManager>().MovieRewardWatched = true;
			Tap("expeditionButton");
			Tap(TermDefinition.ExpeditionProgressDialog.Complete);
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>() == null));
			Assert.Null(home.CurrentExpedition);
			Assert.NotEmpty(home.ItemModel.StorehouseItems.Items);
		}

		[Fact]
		public void TheTicketShopIsUnpaidThroughTheStoreAndSellsForGold()
		{
			StartToHome();
			NewPlayer();
			var home = StartAgain(); // the store answers the game of the second start
			Tap("expeditionButton");
			Tap(TermDefinition.ExpeditionSelectionDialog.BuyTicket);
			Tap("ツアーチケット5枚");
			Tap("buyIAPButton");
			Tap("OK");
			// The first store purchase fails, so the ticket count stays at 3.
			Wait(TermDefinition.PurchaseDialog.PurchasingUnavailableMessage);
			Tap("OK");
			Assert.Equal(3, home.ExpeditionTicket);

			// The approved purchase gives 3 + 5 = 8. Buying for gold then gives 13 and spends the
			// whole 100G.
			Store.ApproveNextPurchase();
			Tap("buyIAPButton");
			Tap("OK");
			Wait("8 枚");
			Tap("OK");

			Tap("ツアーチケット5枚");
			Tap("buyGoldButton");
			Tap("OK");
			Wait("13 枚");
			Assert.Equal(0, home.Gold.Item);
		}

		/// <summary>Presses the pad's A until the fairy's drama (its lines are shuffled) has ended.</summary>
		static void ReadTheFairysDrama()
		{
			Wait("フェアリー");
			// Each attempt taps A and runs a frame, finishing once the speaker name disappears.
			Assert.True(PlayerLoop.RunUntil(() =>
			{
				HostInput.Tap(GamePadController.GetButtonName(GamePadController.Button.A));
				PlayerLoop.Frame();
				return !Texts().Contains("フェアリー");
			}));
		}

		[Fact]
		public void TheFairyTellsAHintAndGivesBreadWhenNoneIsKept()
		{
			// Connecting a pad lets HostInput.Tap on the A button reach the game.
			HostInput.Connect("pad");
			var home = StartToHome();
			Tap("fairyButton");
			Wait("フェアリー");
			Assert.Equal(TextAnchor.MiddleCenter, Object.FindObjectsOfType<Text>().First(x => Plain(x.text) == "フェアリー").alignment);
			ReadTheFairysDrama();
			PlayerLoop.Run(1);
			Assert.False(home.CanAcquisitionBread);
			Assert.Empty(Object.FindObjectsOfType<DialogBase>());

			var bread = home.Masters.DungeonSettingMaster.BreadItemMaster.Id;
			// Selling every bread in the bag and the storehouse makes bread available again, so
			// the second visit gives one.
			home.ItemModel.SellItem(home.ItemModel.BaggageItems.Items.Concat(home.ItemModel.StorehouseItems.Items).Where(x => x.ItemMasterId == bread).Select(x => x.Id).ToArray());
			Assert.True(home.CanAcquisitionBread);
			Tap("fairyButton");
			ReadTheFairysDrama();
			Assert.True(PlayerLoop.RunUntil(() => Shown<GotBreadDialog>() != null));
			Wait("パンをもらった。");
			Assert.Single(home.ItemModel.BaggageItems.Items, x => x.ItemMasterId == bread);
			Assert.False(home.CanAcquisitionBread);
		}

		static Slider BgmSlider() => Object.FindObjectsOfType<Slider>().Single(x => x.name == "bgmSlider");

		/// <summary>Whether the home's music plays at this share of its track's volume.</summary>
		static bool HomeMusicPlaysAt(float volume)
		{
			var track = Musics.BgmHome.Tracks.Single();
			// Expected volume is the slider share times the track's volume, within 1e-4. A 0.25
			// share of a 0.8 track expects 0.2.
			return PlayerLoop.RunUntil(() => Object.FindObjectsOfType<AudioSource>()
				.Any(x => x.isPlaying && x.clip.name.EndsWith(track.Name) && Math.Abs(x.volume - volume * track.Volume) < 1e-4));
		}

		[Fact]
		public void TheOptionMenuSavesTheSoundSettingsWhichTheMusicFollowsAndKeepsTheOnlyLanguage()
		{
			StartToHome();
			Tap("optionButton");
			Tap("言語切り替え (日本語)");
			Tap(TermDefinition.Common.Decide);
			Tap("サウンド設定");
			Assert.Equal(1f, BgmSlider().value);
			Assert.True(HomeMusicPlaysAt(1f));
			BgmSlider().value = 0.25f;
			Assert.True(HomeMusicPlaysAt(0.25f));
			Tap("閉じる", typeof(SoundSettingDialog));
			Assert.True(PlayerLoop.RunUntil(() => Shown<SoundSettingDialog>() == null));
			Assert.NotNull(Shown<HomePage>());

			// A new player object on the same save must restore 0.25 both in the music and in the
			// slider.
			NewPlayer();
			StartAgain();
			Assert.True(HomeMusicPlaysAt(0.25f));
			Tap("optionButton");
			Tap("サウンド設定");
			Assert.Equal(0.25f, BgmSlider().value);
		}

		[Fact]
		public void BackToTitleFromTheOptionsShowsTheTitleWhoseStartGoesHomeAndTheCreditsClose()
		{
			StartToHome();
			Tap("optionButton");
			Tap(TermDefinition.Common.GoBackTitle, typeof(OptionMenuDialog));
			Assert.True(PlayerLoop.RunUntil(() => Shown<StartupTitlePage>() != null && Shown<HomePage>() == null));
			Tap("START");
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>()?.ViewModel != null && Shown<StartupTitlePage>() == null));

			Tap("optionButton");
			Tap("クレジット");
			Tap("Close", typeof(CreditTitleDialog));
			Assert.True(PlayerLoop.RunUntil(() => Shown<CreditTitleDialog>() == null));
		}

		[Fact]
		public void MemoriesShowTheRankingAndTheGallery()
		{
			var home = StartToHome();
			// A score of 1200 is shown as "1,200" in the ranking.
			var result = new AdventureResult(dungeonMasterId: 2, characterMasterId: 1, score: 1200, completedFloorNumber: 5, date: DateTimeOffset.UtcNow);
			result.SetRepository(home.Masters);
			home.DungeonModel.AddAdventureResult(DungeonResultType.GameOver, result);
			Tap("rankingButton");
			Tap("ランキング");
			Tap("はじまりの森");
			Wait("1,200");
			Tap("閉じる", typeof(AdventureResultSelectionDialog));
			Tap("閉じる", typeof(RankingSelectionDialog));
			Tap("アイテム図鑑");
			Wait("パン");
		}

		[Fact]
		public void TheChosenCharacterGoesIntoTheDungeon()
		{
			var home = StartToHome();
			// 100G plus 200 gives the gold needed to unlock ミルフィ.
			home.ItemModel.AddGold(200);
			Tap("dungeonButton");
			Tap("はじまりの森");
			Tap("確認");
			Tap("変更");
			Tap("nextButton");
			Wait("ミルフィ");
			Tap("unlockButton");
			Tap("buyGoldButton");
			Tap("OK");
			Wait("ミルフィが解放されました！");
			Tap("OK");
			Tap("changeButton");
			Assert.True(PlayerLoop.RunUntil(() => Shown<CharacterSelectionDialog>() == null));
			Wait("選択キャラクター");
			Assert.Contains("ミルフィ", Texts());
			Assert.DoesNotContain("アルネ", Texts());
			Tap("決定");
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>() == null));
		}

		[Fact]
		public void AFullBagStopsTheShopAndAFullStorehouseStopsExpeditionsWithAWayToSortThem()
		{
			var home = StartToHome();
			var id = home.ItemModel.GetMaxItemId();
			// StorehouseCapacity items of master 501 are enough to fill the bag.
			home.ItemModel.AddBaggageItem(Enumerable.Range(id + 1, home.ItemModel.StorehouseCapacity).Select(x => new Item(x, 501, 0)).ToArray());
			Assert.True(home.IsBaggageFull);
			Tap("shopButton");
			Tap("回復薬");
			Tap("購入");
			Wait(TermDefinition.ShopDialog.BaggageIsFull);
			Tap(TermDefinition.ShopDialog.SortItems);
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomeItemSelectionDialog>() != null));
			// The refused purchase leaves the starting 100G untouched.
			Assert.Equal(100, home.Gold.Item);
			Tap("閉じる", typeof(HomeItemSelectionDialog));
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomeItemSelectionDialog>() == null));

			// Moves exactly enough items to fill the storehouse.
			var room = home.ItemModel.StorehouseCapacity - home.ItemModel.StorehouseItems.Items.Count();
			Assert.True(home.ItemModel.MoveToStorehouse(home.ItemModel.BaggageItems.Items.Take(room).Select(x => x.Id).ToArray()));
			Assert.True(home.StorehouseIsFull());
			Tap("expeditionButton");
			Wait(TermDefinition.HomePage.ExpeditionStorehouseIsFull);
			Tap(TermDefinition.DungeonConfirmationDialog.SortItems);
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomeItemSelectionDialog>() != null));
			Assert.Null(home.CurrentExpedition);
		}

		[Fact]
		public void ThreeGalleryEntriesGiveTheGalleryGiftWithItsGuideWhenTheShopCloses()
		{
			var home = StartToHome();
			var gallery = home.GalleryModel;
			// An enemy and two item entries make three, and closing the shop then offers the gift,
			// master 301.
			gallery.AddGalleryAchievements(new GalleryAchievement[] { gallery.CreateGalleryAchievementEnemy(1, killedCount: 1), gallery.CreateGalleryAchievementItem(501, true), gallery.CreateGalleryAchievementItem(101, true) });
			Tap("shopButton");
			Tap("閉じる", typeof(ShopDialog));
			Wait("図鑑の報酬");
			Tap("受け取る");
			Assert.True(PlayerLoop.RunUntil(() => home.ItemModel.StorehouseItems.Items.Any(x => x.ItemMasterId == 301)));
			Assert.Empty(Object.FindObjectsOfType<DialogBase>());
		}
	}
}
