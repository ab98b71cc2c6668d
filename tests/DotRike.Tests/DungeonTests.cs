/*
 * Plays the game from its title through the player loop, tapping buttons by object name or label
 * text and reading the shown Text components, and checks the run's state through the single
 * MainSystem in the scene. Each test owns a TestGame and a local NTP server, which the constructor
 * hands to TimeService and Dispose releases. StartTheGame instantiates the MainScene prefab from
 * Resources and taps START, and EnterDungeon continues into a run. The helpers Tap, WaitFor,
 * WaitForInput and SkipUntilInput run frames until what they wait for shows, failing after
 * RunUntil's 3000 frames. Debug calls on MainSystem shortcut long play, and ButtonOf maps a
 * direction to the button that moves the player.
 */
using System;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.Development;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Pages.Startup;
using GeneratedCommon.Dependency;
using InGame;
using UnityEngine;
using UnityEngine.UI;
using TimeServerStandIn;
using UnityStandIn;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	/// <summary>Dungeon runs reached from the start: home → ダンジョン → a dungeon → its confirmation → the run, the pad driven by its buttons.</summary>
	public class DungeonTests : FrameTests, IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets a fresh TestGame; Dispose
		/// releases it together with the NTP server.
		/// </summary>
		readonly TestGame _test = new TestGame();
		readonly NtpServer _ntp = new NtpServer();

		public DungeonTests()
		{
			// TimeService's server list becomes this one local host, on the server's own port.
			TimeService.NtpServers = new[] { _ntp.Host };
			TimeService.NtpPort = _ntp.Port;
		}

		void IDisposable.Dispose()
		{
			_ntp.Dispose();
			_test.Dispose();
		}

		/// <summary>
		/// SingleOrDefault: null when none is in the scene, an exception when several are.
		/// </summary>
		static T Shown<T>() where T : Component => Object.FindObjectsOfType<T>().SingleOrDefault();

		/// <summary>
		/// Texts of active Text components in FindObjectsOfType order; the tests read a row's value
		/// as the entry right after its label, so they rely on that order following the layout.
		/// </summary>
		static string[] Texts() => Object.FindObjectsOfType<Text>().Where(x => x.gameObject.activeInHierarchy).Select(x => x.text).ToArray();

		static bool Showing(string text) => Texts().Contains(text);

		/// <summary>
		/// Searches each root downward, so the first match in hierarchy order wins; only
		/// interactable buttons active in the hierarchy count, matched by object name or by the
		/// text of their first child Text.
		/// </summary>
		static Button Find(string nameOrLabel) => PlayerLoop.Roots.SelectMany(x => x.GetComponentsInChildren<Button>())
			.Where(x => x.interactable && x.gameObject.activeInHierarchy)
			.FirstOrDefault(x => x.name == nameOrLabel || x.GetComponentInChildren<Text>()?.text == nameOrLabel);

		/// <summary>Waits until the button (by object name or label) is shown, then taps it.</summary>
		static void Tap(string nameOrLabel)
		{
			// RunUntil gives up after 3000 frames, which fails the assertion with the button's
			// name in the message.
			Assert.True(PlayerLoop.RunUntil(() => Find(nameOrLabel) != null), "no button " + nameOrLabel);
			// Half a second of game time before the click: Run ends once time passes 0.5 − 1/60 s,
			// which at the default 1/30 s frames takes 15 frames, since 14 reach only about 0.467
			// s.
			PlayerLoop.Run(0.5f);
			// The button is looked up again after those frames; the event data passed to
			// OnPointerClick is null.
			Find(nameOrLabel).OnPointerClick(null);
			// One frame after the click lets its awaited continuations, coroutines and scheduled
			// destroys run before the next step.
			PlayerLoop.Frame();
		}

		static void WaitFor(string text) => Assert.True(PlayerLoop.RunUntil(() => Showing(text)), "not shown: " + text);

		static MainSystem Sys => Shown<MainSystem>();

		/// <summary>
		/// The game model is reached through the DialogModelFactory in the data bag of the current
		/// MainScene.
		/// </summary>
		static GameModel Game => MainScene.Current.GetDataBagValue<DialogModelFactory>().Game;

		void StartTheGame(bool firstStart = false)
		{
			// A first start points the saves at the test game's own folder; otherwise the test
			// game's PastTheTutorial prepares the save.
			if (firstStart)
				HostPaths.Set(TestGame.DataPath, _test.Folder);
			else
				_test.PastTheTutorial();
			// A new copy of the MainScene prefab from Resources starts the game, and START on its
			// title leads on.
			Object.Instantiate(Resources.Load<GameObject>("MainScene"));
			Tap("startButton");
		}

		/// <summary>Starts the game, takes the first gifts, and enters the dungeon of that name; waits for its first input.</summary>
		void EnterDungeon(string dungeonName)
		{
			StartTheGame();
			// Two gifts are offered after START, each closed with 受け取る.
			Tap("受け取る");
			Tap("受け取る");
			Tap("dungeonButton");
			Tap(dungeonName);
			Tap("decideButton");
			Tap("okButton");
			WaitForInput();
		}

		/// <summary>
		/// Sys is null until a MainSystem exists, hence the null check before reading its KeyPad.
		/// </summary>
		static void WaitForInput() => Assert.True(PlayerLoop.RunUntil(() => Sys != null && Sys.KeyPad.IsInputEnabled), "the run does not wait for input");

		[Fact]
		public void ANewRunStartsOnFloorOneWherePlayerAndEnemiesTakeTurnsAndTheStairsLeadDown()
		{
			EnterDungeon("はじまりの森");
			Assert.Equal(1, Sys.FloorNumber);
			Assert.Contains("FLOOR", Texts());
			// The floor number is the text right after the FLOOR label.
			Assert.Equal("1", Texts()[Array.IndexOf(Texts(), "FLOOR") + 1]);
			var turn = Sys.FloorTurnCount;

			// a swing in the air is a turn
			Tap("attackButton");
			// The attack counts as a turn only once the run waits for input again.
			WaitForInput();
			Assert.Equal(turn + 1, Sys.FloorTurnCount);

			// the HUD follows the player's HP
			Sys.Player.DamageHp(1, new DamageCause(CauseType.Enemy, "test"), Sys.Random);
			// One frame lets the HUD show the new HP as current/maximum.
			PlayerLoop.Frame();
			Assert.Contains($"{Sys.Player.Hp}/{Sys.Player.MaxHp}", Texts());

			// put the player beside the stairs, then walk onto them: the game asks, and "はい" goes down to floor 2
			TakeTheStairs(TermDefinition.DungeonPage.ConfirmDownStairs);
			WaitForInput();
			Assert.Equal(2, Sys.FloorNumber);
			Assert.Equal("2", Texts()[Array.IndexOf(Texts(), "FLOOR") + 1]);
		}

		/// <summary>Puts the player beside the stairs, walks onto them and answers "はい" to the question asked there.</summary>
		static void TakeTheStairs(string question)
		{
			// Any free neighbour of the stairs will do: not a wall, no enemy, and a step from it
			// toward the stairs allowed; First throws if none qualifies.
			var stairs = Sys.Floor.StairsLoc;
			var beside = stairs.Neighbors().First(x => !Sys.Floor.IsWallCell(x) && Sys.FindEnemy(x) == null && Sys.Floor.CanAdvance(x, x.Toward(stairs), false));
			// The player is moved there directly, spending no turns, before the one step onto the
			// stairs.
			Sys.Player.UpdateLoc(beside);
			Tap(ButtonOf(beside.Toward(stairs)));
			WaitFor(question);
			Tap("はい");
		}

		/// <summary>From floor 1 of はじまりの森 to its last floor, down its stairs, to the result and home.</summary>
		static void ClearTheForest(bool rewarded)
		{
			// The debug call jumps to floor 5; the run is ready once that floor waits for input.
			Sys.Debug_MoveDebugFloor(5);
			Assert.True(PlayerLoop.RunUntil(() => Sys.FloorNumber == 5 && Sys.KeyPad.IsInputEnabled));
			TakeTheStairs(TermDefinition.DungeonPage.ConfirmDungeonComplete);
			if (rewarded)
			{
				// Only a rewarded clear shows the reward screen with its 受け取る button.
				WaitFor("はじまりの森クリア報酬");
				Tap("受け取る");
			}
			WaitFor("冒険の結果");
			// Each frame clicks closeButton, or DramaSkipButton when there is none, without Tap's
			// half-second wait, until HomePage is shown and MainSystem is gone.
			Assert.True(PlayerLoop.RunUntil(() =>
			{
				(Find("closeButton") ?? Find("DramaSkipButton"))?.OnPointerClick(null);
				return Shown<HomePage>() != null && Sys == null;
			}));
		}

		[Fact]
		public void ClearingTheForestSendsItsRewardToTheStorehouseOnlyTheFirstTime()
		{
			EnterDungeon("はじまりの森");
			ClearTheForest(rewarded: true);
			// Exactly one item of master 102 is in the storehouse after the first clear.
			Assert.Single(Game.ItemModel.StorehouseItems.Items, x => x.ItemMasterId == 102);

			Tap("dungeonButton");
			Tap("はじまりの森");
			Tap("decideButton");
			Tap("okButton");
			// Entering the forest again shows firstFloorStartButton, which the first entry did not
			// need.
			Tap("firstFloorStartButton");
			WaitForInput();
			ClearTheForest(rewarded: false);
			// Still one: the second clear has added none.
			Assert.Single(Game.ItemModel.StorehouseItems.Items, x => x.ItemMasterId == 102);
		}

		[Fact]
		public void TheMenusStatusShowsTheCharactersRows()
		{
			EnterDungeon("はじまりの森");
			Tap("menuButton");
			Tap(TermDefinition.DungeonMenuDialog.ShowStatus);
			WaitFor(TermDefinition.DungeonCharacterStatusDialog.TillNextLevelExperience);
			var texts = Texts();
			// Rows are found by their TermDefinition labels, each followed by its value: no weapon
			// is equipped yet, and the turn row matches FloorTurnCount.
			Assert.Equal(TermDefinition.Common.None, texts[Array.IndexOf(texts, TermDefinition.DungeonCharacterStatusDialog.Weapon) + 1]);
			Assert.Equal(Sys.FloorTurnCount.ToString(), texts[Array.IndexOf(texts, TermDefinition.Common.NumberOfTurns) + 1]);
		}

		static void Interrupt()
		{
			Tap("menuButton");
			Tap("中断");
			WaitFor(TermDefinition.DungeonPage.ConfirmInterruption);
			Tap("はい");
			// The interrupt is done once the title page is shown and MainSystem is gone.
			Assert.True(PlayerLoop.RunUntil(() => Shown<StartupTitlePage>() != null && Sys == null), "the interrupt does not go to the title");
		}

		[Fact]
		public void TheIdentifyScrollReadOnAnUnidentifiedRingRevealsItsName()
		{
			EnterDungeon("はじまりの森");
			// an identify scroll first in the bag, then a ring as a dungeon that leaves rings unidentified makes it
			var masters = Sys.Masters;
			// XOR clears the Accessory flag from All, so the ring is made unidentified, which the
			// assertion below checks; the scroll is made with All.
			var ring = DungeonItemFactory.Create(masters.GetItem(301), null, Sys.Random, ItemIdentificationType.All ^ ItemIdentificationType.Accessory);
			// The scroll is added before the ring, so it is the first DungeonItemSelectionContent
			// that Tap finds in the bag.
			Assert.True(Sys.Player.AddItem(DungeonItemFactory.Create(masters.GetItem(701), null, Sys.Random, ItemIdentificationType.All)));
			Assert.True(Sys.Player.AddItem(ring));
			Assert.True(ring.IsUnidentified);

			// bag → the scroll → 読む → the ring → 使う
			Tap("itemButton");
			Tap("DungeonItemSelectionContent");
			Tap("読む");
			WaitFor(TermDefinition.DungeonItemIdentificationDialog.Description);
			// After 読む, the first item row is the ring to identify.
			Tap("DungeonItemSelectionContent");
			Tap("使う");
			WaitForInput();
			// Only the ring is left: reading used up the scroll.
			Assert.Equal(new[] { ring }, Sys.Player.Items);
			// the bag shows the ring by its name
			Tap("itemButton");
			WaitFor("力の指輪");
		}

		[Fact]
		public void TheMenusInterruptGoesToTheTitleWhoseStartResumesTheSameFloorAndTurnOrDropsTheRunOrAnOutdatedSave()
		{
			EnterDungeon("はじまりの森");
			Tap("attackButton");
			WaitForInput();
			var turn = Sys.FloorTurnCount;
			var loc = Sys.Player.Loc;
			// Enemy positions, in ChooseEnemies order, must come back in the same order after
			// resuming.
			var enemies = Sys.ChooseEnemies(x => true).Select(x => x.Loc).ToArray();
			Interrupt();

			Tap("startButton");
			WaitFor(TermDefinition.StartupTitlePage.ConfirmContinueMessage);
			Tap("はい");
			WaitForInput();
			Assert.Equal(1, Sys.FloorNumber);
			Assert.Equal(turn, Sys.FloorTurnCount);
			Assert.Equal(loc, Sys.Player.Loc);
			Assert.Equal(enemies, Sys.ChooseEnemies(x => true).Select(x => x.Loc).ToArray());

			// a second interrupt, and "いいえ" at the title drops the run and goes home
			Interrupt();
			Tap("startButton");
			WaitFor(TermDefinition.StartupTitlePage.ConfirmContinueMessage);
			// いいえ drops the run: the title says the save was deleted, and the interruption storage
			// no longer exists.
			Tap("いいえ");
			WaitFor(TermDefinition.StartupTitlePage.DeletedSaveDataMessage);
			Tap("OK");
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>() != null && Shown<StartupTitlePage>() == null));
			var storage = Game.DungeonModel.DungeonInterruptionStorage;
			Assert.False(storage.Exists());

			// an interruption of an older data version is discarded with a message, and START goes home
			Tap("dungeonButton");
			Tap("はじまりの森");
			Tap("decideButton");
			Tap("okButton");
			WaitForInput();
			Interrupt();
			var data = storage.Read();
			// The stored Version lowered by one is treated as outdated at START and discarded with
			// its own message.
			data.Version--;
			storage.Save(data);
			Tap("startButton");
			WaitFor(TermDefinition.StartupTitlePage.SaveDataWasDiscarded);
			Tap("OK");
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>() != null && Shown<StartupTitlePage>() == null));
			Assert.False(storage.Exists());
		}

		[Fact]
		public void DyingShowsTheResultWhoseReplayPlaysTheRecordedTurnsAgainThenGoesHome()
		{
			EnterDungeon("はじまりの森");
			var start = Sys.Player.Loc;
			// Each Walk call excludes start as its target, so the second step cannot go back and
			// the three cells differ; the array holds start, the first step and the second step in
			// order.
			var walked = new[] { start, Walk(start), Walk(start) };
			Sys.Debug_PlayerDie();
			WaitFor("冒険の結果");
			Assert.Contains(Texts(), x => x.Contains("はじまりの森の1Fで"));
			// its rows: the label, then the value
			Assert.Equal("1F", Texts()[Array.IndexOf(Texts(), TermDefinition.AdventureResultDetailDialog.StartFloor) + 1]);
			Assert.Equal("1", Texts()[Array.IndexOf(Texts(), TermDefinition.AdventureResultDetailDialog.Level) + 1]);

			Tap("replayButton");
			// The replay has started once replayButton disappears; it is over when the button is
			// back.
			Assert.True(PlayerLoop.RunUntil(() => Find("replayButton") == null));
			var replayed = new System.Collections.Generic.List<Loc>();
			Assert.True(PlayerLoop.RunUntil(() =>
			{
				// Only new positions are recorded, so frames where the player stands still add
				// nothing; this matches walked because the walk never revisits a cell.
				if (Sys != null && Sys.Player != null && !replayed.Contains(Sys.Player.Loc))
				{
					replayed.Add(Sys.Player.Loc);
				}
				return Find("replayButton") != null;
			}));
			Assert.Equal(walked, replayed);

			Tap("closeButton");
			// The first closeButton leads to the score ranking, the second one home.
			WaitFor("スコアランキング");
			Tap("closeButton");
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>() != null && Sys == null));
		}

		[Fact]
		public void DyingEquippedOffersTheWeaponAndShieldAndAWatchedMovieBringsOnlyThemHome()
		{
			EnterDungeon("はじまりの森");
			// The debug call gives one item of each weapon and shield master, in master order, and
			// leaves a weapon and a shield equipped.
			Sys.Debug_GiveEquipItemToPlayer();
			var player = Sys.Player;
			Assert.Equal(Sys.Masters.Items.Where(x => x.Type == ItemCategoryType.Weapon || x.Type == ItemCategoryType.Shield).Select(x => x.Id), player.Items.Select(x => x.MasterId));
			var weaponAndShield = new[] { player.EquippedWeapon.MasterId, player.EquippedShield.MasterId };
			// An identified accessory is added and equipped as well; it must not come home.
			var ring = DungeonItemFactory.Create(Sys.Masters.Items.First(x => x.Type == ItemCategoryType.Accessory), null, Sys.Random, ItemIdentificationType.All);
			Assert.True(player.AddItem(ring));
			player.EquipAccessory(ring);
			Sys.Debug_PlayerDie();
			// the movie watched: the run counts as rebuilt, the result dialogs are skipped, the equipped weapon and shield come home
			MainScene.Current.GetDataBagValue<AdManager>().MovieRewardWatched = true;
			Tap("freeButton");
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>() != null && Sys == null));
			// Compared sorted: the baggage holds exactly the equipped weapon and shield, not the
			// ring or the other given items.
			Assert.Equal(weaponAndShield.OrderBy(x => x), Game.ItemModel.BaggageItems.Items.Select(x => x.ItemMasterId).OrderBy(x => x));
		}

		[Fact]
		public void PadButton12OpensTheDebugMenuOnlyInADevelopmentBuild()
		{
			EnterDungeon("はじまりの森");
			// The pad's button 12 arrives as the input button Fire12 in the next frame.
			HostInput.Tap("Fire12");
			// Run(1) is 30 frames at 1/30 s; no debug dialog opens while isDebugBuild is false.
			PlayerLoop.Run(1);
			Assert.Null(Shown<DebugDungeonDialog>());
			try
			{
				// isDebugBuild is static, so the finally block restores false for the tests that
				// run later.
				UnityEngine.Debug.isDebugBuild = true;
				HostInput.Tap("Fire12");
				Assert.True(PlayerLoop.RunUntil(() => Shown<DebugDungeonDialog>() != null));
			}
			finally
			{
				UnityEngine.Debug.isDebugBuild = false;
			}
		}

		[Fact]
		public void ThePuzzleStartsFromTheChosenFloorOnItsFixedLayoutAndDeathCanRetryTheFloorFromItsStart()
		{
			StartTheGame();
			Tap("受け取る");
			Tap("受け取る");
			// Unlocking dungeon 4 lets からくり屋敷 be tapped in the dungeon list.
			Game.DungeonModel.UnlockDungeon(4);
			Tap("dungeonButton");
			Tap("からくり屋敷");
			Tap("decideButton");
			Tap("フロア1");
			// The confirmation text is the format filled with floor 1.
			WaitFor(string.Format(TermDefinition.PuzzleFloorSelectionDialog.StartConfirmationFormat, 1));
			Tap("OK");
			WaitForInput();
			Assert.True(Sys.IsPuzzleDungeon);
			Assert.True(Sys.IsFixedFloor);
			var start = Sys.Player.Loc;
			// The start lies at (3, 4) − (6, 22) = (−3, −18) from the stairs, checked on a floor
			// whose layout is fixed.
			Assert.Equal(new Loc(3, 4), start - Sys.Floor.StairsLoc + new Loc(6, 22));

			Walk(start);
			Sys.Debug_PlayerDie();
			WaitFor(TermDefinition.DungeonPage.ConfirmRetryPuzzle);
			Tap("はい");
			WaitForInput();
			Assert.Equal(start, Sys.Player.Loc);
			Assert.Equal(Sys.Player.MaxHp, Sys.Player.Hp);
			// Retrying restores the floor's start: the same cell, full HP and turn count 1.
			Assert.Equal(1, Sys.FloorTurnCount);

			Sys.Debug_PlayerDie();
			WaitFor(TermDefinition.DungeonPage.ConfirmRetryPuzzle);
			// いいえ to the retry ends the run and goes home.
			Tap("いいえ");
			Assert.True(PlayerLoop.RunUntil(() => Shown<HomePage>() != null && Sys == null));
		}

		/// <summary>Walks one step the first free way (no trap, no stairs, not back to from); returns where the player is then.</summary>
		static Loc Walk(Loc from)
		{
			var loc = Sys.Player.Loc;
			// The first direction in Dirs.All order that is passable, free of enemies and traps,
			// not the stairs and not from; First throws if none.
			var dir = Dirs.All.First(d => Sys.Floor.CanAdvance(loc, d, false) && Sys.FindEnemy(loc.Forward(d)) == null
				&& Sys.FindFieldTrap(loc.Forward(d)) == null && loc.Forward(d) != Sys.Floor.StairsLoc && loc.Forward(d) != from);
			Tap(ButtonOf(dir));
			WaitForInput();
			// The player must have moved exactly one cell that way, so the step was not blocked.
			Assert.Equal(loc.Forward(dir), Sys.Player.Loc);
			return Sys.Player.Loc;
		}

		/// <summary>Starts the game, takes the first gifts, marks the opening and ending as seen and taps that row of the option menu.</summary>
		void OptionMenuRow(string row)
		{
			StartTheGame();
			Tap("受け取る");
			Tap("受け取る");
			Game.DungeonModel.SetEndingRead();
			Tap("optionButton");
			Tap(row);
		}

		/// <summary>Skips the dramas and closes the help tips until the run waits for input.</summary>
		static void SkipUntilInput() => Assert.True(PlayerLoop.RunUntil(() =>
		{
			(Find("DramaSkipButton") ?? Find("closeButton"))?.OnPointerClick(null);
			// Unlike ClearTheForest, the skip button is preferred over closeButton when both are
			// shown.
			return Sys != null && Sys.KeyPad.IsInputEnabled;
		}), "the run does not wait for input");

		[Fact]
		public void TheFirstStartPlaysTheSkippableOpeningThenTheTutorialWhereDeathRevivesThePlayer()
		{
			// A first start skips PastTheTutorial, so the opening drama and then the tutorial
			// follow START.
			StartTheGame(firstStart: true);
			Tap("DramaSkipButton");
			SkipUntilInput();
			Assert.True(Sys.IsTutorialDungeon);
			// Tutorial floors are numbered negatively, from -1 down.
			Assert.Equal(-1, Sys.FloorNumber);

			Tap("attackButton");
			WaitForInput();
			Sys.Debug_PlayerDie();
			// Waits until death has taken input away, so SkipUntilInput does not return on the
			// state before dying.
			Assert.True(PlayerLoop.RunUntil(() => !Sys.KeyPad.IsInputEnabled));
			SkipUntilInput();
			// In the tutorial the player comes back at full HP and the run goes on.
			Assert.Equal(Sys.Player.MaxHp, Sys.Player.Hp);
			Assert.True(Sys.IsTutorialDungeon);
		}

		[Fact]
		public void EachBossFloorOfTheTutorialShowsItsStairsWhenItsBossDies()
		{
			StartTheGame(firstStart: true);
			Tap("DramaSkipButton");
			SkipUntilInput();
			foreach (var floor in new[] { -1, -2 })
			{
				Assert.Equal(floor, Sys.FloorNumber);
				// Each boss takes damage equal to its HP; the attack that follows spends a turn
				// before the stairs are taken.
				foreach (var boss in Sys.ChooseEnemies(x => x.IsBoss))
					boss.DamageHp(boss.Hp, new DamageCause(CauseType.Enemy, "test"), Sys.Random);
				Tap("attackButton");
				SkipUntilInput();
				TakeTheStairs(TermDefinition.DungeonPage.ConfirmDownStairs);
				SkipUntilInput();
			}
			// Both boss floors cleared lead down to floor -3.
			Assert.Equal(-3, Sys.FloorNumber);
		}

		/// <summary>A new start of the game on the same save, then START.</summary>
		static void Restart()
		{
			NewPlayer();
			// Another copy of MainScene from Resources, on the same save folder.
			Object.Instantiate(Resources.Load<GameObject>("MainScene"));
			Tap("startButton");
		}

		[Fact]
		public void BeforeTheTutorialIsClearedADroppedOrGarbledInterruptionLeadsBackToTheTutorial()
		{
			StartTheGame(firstStart: true);
			Tap("DramaSkipButton");
			SkipUntilInput();

			// "いいえ" to continuing drops the run and starts the tutorial again
			Restart();
			WaitFor(TermDefinition.StartupTitlePage.ConfirmContinueMessage);
			Tap("いいえ");
			// OK closes the title's message about the deleted save.
			Tap("OK");
			SkipUntilInput();
			Assert.True(Sys.IsTutorialDungeon);

			// an interruption file that cannot be read is discarded with the title's message
			Game.DungeonModel.DungeonInterruptionStorage.Storage.Write("interruptiondata.dat", new byte[] { 1, 2, 3 });
			Restart();
			WaitFor(TermDefinition.StartupTitlePage.SaveDataWasDiscarded);
			Tap("OK");
			SkipUntilInput();
			Assert.True(Sys.IsTutorialDungeon);
		}

		[Fact]
		public void TheEndingIsSkippableAndGoesHome()
		{
			OptionMenuRow("エンディング");
			// The ending plays inside a MainSystem; the loop first waits for it and its skip
			// button.
			Assert.True(PlayerLoop.RunUntil(() => Sys != null && Find("DramaSkipButton") != null));
			Assert.True(PlayerLoop.RunUntil(() =>
			{
				// Skip is clicked on every frame it is shown, until home is reached and MainSystem
				// is gone.
				Find("DramaSkipButton")?.OnPointerClick(null);
				return Shown<HomePage>() != null && Sys == null;
			}));
		}

		static string ButtonOf(Dir dir)
		{
			switch (dir)
			{
				case Dir.Up: return "upButton";
				case Dir.UpRight: return "upRightButton";
				case Dir.Right: return "rightButton";
				case Dir.DownRight: return "downRightButton";
				case Dir.Down: return "downButton";
				case Dir.DownLeft: return "downLeftButton";
				case Dir.Left: return "leftButton";
				// The default covers UpLeft and any other Dir value.
				default: return "upLeftButton";
			}
		}
	}
}
