/*
 * Plays runs of the dungeon through the game's own UI and checks the rules the dungeon jobs rest
 * on: floor generation, the fixed floor, enemy decisions, speed statuses, save and resume, skill
 * classes and player stats. Each test builds a fresh TestGame and a local NtpServer and disposes
 * both at the end. StartARun points TimeService at that server and then taps its way from the
 * title to a run's first floor. Taps and coroutines advance the frame-driven player loop until a
 * condition holds, so every step waits for the game instead of calling into it directly. Helpers
 * built on MainSystem then drive single turns, and skill coroutines run to their end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages;
using InGame;
using TimeServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

namespace DotRike.Tests
{
	/// <summary>The rules the dungeon jobs rest on, on a run started from the home page as the player starts it.</summary>
	public class RuleTests : FrameTests, IDisposable
	{
		readonly TestGame _test = new TestGame();
		readonly NtpServer _ntp = new NtpServer();
		/// <summary>
		/// Disposes the NTP server before the game data.
		/// </summary>
		void IDisposable.Dispose()
		{
			_ntp.Dispose();
			_test.Dispose();
		}

		/// <summary>
		/// Matches an interactable, active button by the text of its child Text or by its object
		/// name, and returns the first match or null.
		/// </summary>
		static Button Find(string label) => Object.FindObjectsOfType<Button>()
			.FirstOrDefault(x => x.interactable && x.gameObject.activeInHierarchy && (x.GetComponentInChildren<Text>()?.text == label || x.name == label));

		static void Tap(string label)
		{
			// The label is passed as the assertion message, so a button that never appears names
			// itself in the failure.
			Assert.True(PlayerLoop.RunUntil(() => Find(label) != null), label);
			PlayerLoop.Run(1);
			// The button is found again after the extra frame instead of reusing an earlier match.
			Find(label).OnPointerClick(null);
		}

		/// <summary>
		/// The first MainSystem in the scene, or null before a run has started.
		/// </summary>
		static MainSystem Sys => Object.FindObjectsOfType<MainSystem>().FirstOrDefault();

		/// <summary>
		/// A run is ready once the player and floor exist and the attack button is shown.
		/// </summary>
		static bool Ready() => Sys?.Player != null && Sys.Floor != null && Find("attackButton") != null;

		/// <summary>Title → home → the dungeon → its first floor, waiting for the player's input.</summary>
		MainSystem StartARun(string dungeon = "はじまりの森", Action<GameModel> setup = null, params string[] choices)
		{
			// The time service must use the local NTP server before the scene is created.
			TimeService.NtpServers = new[] { _ntp.Host };
			TimeService.NtpPort = _ntp.Port;
			_test.PastTheTutorial();
			Object.Instantiate(Resources.Load<GameObject>("MainScene"));
			Tap("START");
			// The two gift dialogs shown on reaching home are each accepted with this button, as
			// StartTests also shows.
			Tap("受け取る");
			Tap("受け取る");
			// Setup runs on the GameModel after the gifts and before the dungeon list opens, so
			// gold added or products bought here are already in place.
			setup?.Invoke(MainScene.Current.GetDataBagValue<DialogModelFactory>().Game);
			Tap("ダンジョン");
			Tap(dungeon);
			Tap("確認");
			// When no choices are given, the single default confirmation is tapped.
			foreach (var choice in choices.DefaultIfEmpty("決定"))
				Tap(choice);
			Assert.True(PlayerLoop.RunUntil(Ready));
			// One more frame after Ready before the MainSystem is handed back.
			PlayerLoop.Run(1);
			return Sys;
		}

		/// <summary>からくり屋敷, bought with gold: its one floor is fixed (FixedFloorMaster 1).</summary>
		MainSystem StartTheBoughtDungeon() => StartARun("からくり屋敷", game =>
		{
			// The 500 gold added is spent on product 4, which opens this dungeon; the purchase
			// must succeed.
			game.ItemModel.AddGold(500);
			Assert.True(game.ProductModel.PurchaseWithGold(game.Masters.GetProduct(4)));
		}, "フロア1", "OK");

		/// <summary>Runs a coroutine of the game on the MainSystem to its end.</summary>
		static void Run(MainSystem sys, IEnumerator routine)
		{
			var done = false;
			// Then raises the flag only after the wrapped routine has finished, so waiting on it
			// covers nested yields.
			sys.StartCoroutine(Then(routine, () => done = true));
			Assert.True(PlayerLoop.RunUntil(() => done));
		}

		static IEnumerator Then(IEnumerator routine, Action end)
		{
			// Yielding the enumerator makes the coroutine run it to its end before resuming.
			yield return routine;
			end();
		}

		/// <summary>
		/// Creates the skill as if an item held it, with the given values as its parameters.
		/// </summary>
		static SkillBase Skill(SkillType type, params int[] values) =>
			SkillFactory.Create(new Skill(type, values), new SkillOwner(SkillOwnerType.Item, type));

		/// <summary>Taps a button of the key pad and waits for the player's next input; the turn count then.</summary>
		static int Tap(MainSystem sys, string button)
		{
			// Input must be enabled before the tap, or the click could fall on a turn that is
			// still playing.
			Assert.True(PlayerLoop.RunUntil(() => sys.KeyPad.IsInputEnabled, 600));
			Find(button).OnPointerClick(null);
			// Seeing input turn off proves the tap was taken. The next wait then lets the whole
			// turn, enemies included, play out before the turn count is read.
			Assert.True(PlayerLoop.RunUntil(() => !sys.KeyPad.IsInputEnabled, 30));
			Assert.True(PlayerLoop.RunUntil(() => sys.KeyPad.IsInputEnabled, 600));
			return sys.FloorTurnCount;
		}

		[Fact]
		public void ARandomFloorLetsEveryWalkableCellReachTheStairs()
		{
			var sys = StartARun();
			var floor = sys.Floor;
			// A cell can be walked on only if it lies inside the floor and is neither wall nor
			// water.
			bool Walkable(Loc x) => x.Row >= 0 && x.Col >= 0 && x.Row < floor.Rows && x.Col < floor.Cols && !floor.IsWallCell(x) && !floor.IsWaterCell(x);
			// Runs a breadth-first search outward from the stairs. A neighbour joins when it is
			// walkable, the move from the current cell toward it is allowed, and it was not
			// reached before.
			var reached = new HashSet<Loc> { floor.StairsLoc };
			var queue = new Queue<Loc>(reached);
			while (queue.Count > 0)
			{
				var c = queue.Dequeue();
				foreach (var n in c.Neighbors().Where(n => Walkable(n) && floor.CanAdvance(c, c.Toward(n), false) && reached.Add(n)))
					queue.Enqueue(n);
			}
			// Every walkable cell of the floor, row by row.
			var walkable = Enumerable.Range(0, floor.Rows).SelectMany(r => Enumerable.Range(0, floor.Cols).Select(c => new Loc(r, c))).Where(Walkable).ToArray();

			Assert.NotEmpty(floor.Rooms);
			// Any walkable cell the search did not reach would be cut off from the stairs.
			Assert.Empty(walkable.Where(x => !reached.Contains(x)));
			Assert.Contains(sys.Player.Loc, reached);
			Assert.All(sys.ChooseEnemies(e => true), e => Assert.Contains(e.Loc, reached));
			// The stairs must lie inside a room.
			Assert.NotNull(floor.FindRoom(floor.StairsLoc));
		}

		[Fact]
		public void ABoughtDungeonIsBuiltFromItsTiledCsv()
		{
			var sys = StartTheBoughtDungeon();
			var floor = sys.Floor;
			// Follows dungeon 4 to its floor, the floor's setting and that setting's fixed-floor
			// CSV.
			var master = sys.Masters.GetFloorSetting(sys.Masters.GetFloor(sys.Masters.GetDungeon(4).FloorId).SettingId).FixedFloorMaster;
			// Splits a CSV layer into rows on '\n' and into integers on ','.
			int[][] Csv(string layer) => layer.Split('\n').Select(l => l.Split(',').Select(int.Parse).ToArray()).ToArray();
			var map = Csv(master.MapData);
			var cells = map.SelectMany((row, r) => row.Select((v, c) => (v, loc: new Loc(r, c)))).ToArray();
			// The cell with 120 is where the player starts, so the difference between the player's
			// Loc and that cell maps CSV coordinates onto the floor.
			var offset = sys.Player.Loc - cells.Single(x => x.v == 120).loc;

			// Every cell must be a wall exactly where the map holds -1 and water exactly where it
			// holds 9.
			Assert.All(cells, x => Assert.Equal((x.v == -1, x.v == 9), (floor.IsWallCell(x.loc + offset), floor.IsWaterCell(x.loc + offset))));
			Assert.Equal(cells.Single(x => x.v == 96).loc + offset, floor.StairsLoc);
			// The enemy layer holds each enemy id minus one: a 0 places enemy 1, and a -1 becomes
			// 0 and is dropped.
			var enemies = Csv(master.EnemyData).SelectMany((row, r) => row.Select((v, c) => (v + 1, new Loc(r, c) + offset))).Where(x => x.Item1 > 0);
			// Both lists are sorted by id, so spawn order does not matter.
			Assert.Equal(enemies.OrderBy(x => x.Item1), sys.ChooseEnemies(e => true).Select(e => (e.Id, e.Loc)).OrderBy(x => x.Id));
		}

		[Fact]
		public void AnEnemyNextToThePlayerAttacksAFarOneApproachesAFastOneMovesTwiceAndASleepingOneWaits()
		{
			var sys = StartTheBoughtDungeon();
			var player = sys.Player;
			var floor = sys.Floor;
			var room = floor.FindRoom(player.Loc);
			// Only the cells of the player's room where a character can still be placed.
			var cells = room.RoomCellLocs.Where(x => sys.CanPlaceCharacter(x)).ToArray();
			// A neighbouring cell from which a direct attack on the player is allowed.
			var near = cells.First(x => x.IsNeighbor(player.Loc) && floor.CanDirectAttack(x, x.Toward(player.Loc)));
			var far = cells.Where(x => x.ChebyshevDistance(player.Loc) >= 3).Take(2).ToArray();
			List<Act> Decide(Loc at, StatusType? status = null)
			{
				// Each call places a new enemy 1 facing south. Only that enemy is given to
				// Strategy, but earlier ones stay on the floor.
				var enemy = sys.PlaceEnemy(1, at, Dir.S, true);
				if (status.HasValue)
					Assert.True(enemy.ApplyStatus(status.Value, new StatusParams(new[] { 10 })));
				// Status parameter 10 is passed as the status's only value.
				return new Strategy().Decide(new List<Enemy> { enemy }, player, player.Loc, floor, sys.Random).ToList();
			}

			var attack = Decide(near);
			var move = Decide(far[0]);
			var doubleMove = Decide(far[1], StatusType.DoubleSpeed);
			var sleeping = Decide(cells.Last(x => x.IsNeighbor(player.Loc)), StatusType.DeepSleep);

			Assert.IsAssignableFrom<ActEnemyAttackBase>(Assert.Single(attack));
			// The single move must end strictly closer to the player, by Chebyshev distance, than
			// where it began.
			Assert.True(Assert.IsType<ActEnemyMove>(Assert.Single(move)).NextLoc.ChebyshevDistance(player.Loc) < far[0].ChebyshevDistance(player.Loc));
			Assert.Empty(sleeping);
			Assert.IsType<ActEnemyDoubleMove>(Assert.Single(doubleMove));
		}

		[Fact]
		public void DoubleSpeedGivesThePlayerTwoActsATurnAndHalfSpeedOneActInTwoTurns()
		{
			var sys = StartTheBoughtDungeon();
			var turn = sys.FloorTurnCount;
			// A plain step costs exactly one turn.
			Assert.Equal(turn + 1, Tap(sys, "stepButton"));

			Run(sys, Skill(SkillType.DoubleSpeed, 5).Use(sys.Player, sys));
			Assert.True(sys.Player.IsStatus(StatusType.DoubleSpeed));
			// Counted from before the first step: under DoubleSpeed, four steps give turns 1, 2,
			// 2, 3, so every second act leaves the turn unchanged.
			Assert.Equal(new[] { 1, 2, 2, 3 }, Enumerable.Range(0, 4).Select(_ => Tap(sys, "stepButton") - turn));

			// DoubleSpeed is removed first, so HalfSpeed is measured on its own.
			sys.Player.RemoveStatus(StatusType.DoubleSpeed);
			Run(sys, Skill(SkillType.HalfSpeed, 10).Use(sys.Player, sys));
			var before = sys.FloorTurnCount;
			var a = Tap(sys, "stepButton");
			var b = Tap(sys, "stepButton");
			var c = Tap(sys, "stepButton");
			// Under HalfSpeed the first step advances one turn and each later step two.
			Assert.Equal(new[] { 1, 2, 2 }, new[] { a - before, b - a, c - b });
		}

		/// <summary>
		/// Reduces interruption data to comparable values. Enemy, item and trap lists are sorted by
		/// Loc so save order does not matter, and a null minimap counts as empty.
		/// </summary>
		static object[] Snapshot(DungeonInterruptionData d) => new object[]
		{
			d.FloorNumber, d.FloorTurnCount, string.Join(",", d.Minimap ?? new int[0]),
			(d.PlayerInterruptionData.Loc, d.PlayerInterruptionData.Hp, d.PlayerInterruptionData.Satiety, d.PlayerInterruptionData.Exp),
			string.Join(",", d.EnemyInterruptionDataArray.Select(e => (e.EnemyMasterId, e.Loc, e.Hp)).OrderBy(e => e.Loc)),
			string.Join(",", d.ItemInterruptionDataArray.Select(e => (e.Item.ItemMasterId, e.Loc)).OrderBy(e => e.Loc)),
			string.Join(",", d.TrapInterruptionDataArray.Select(e => (e.TrapId, e.Loc)).OrderBy(e => e.Loc)),
		};

		[Fact]
		public void AnInterruptedRunResumesWithTheSavedFloorPlayerEnemiesAndItems()
		{
			var sys = StartARun();
			// Every enemy is put into deep sleep so the two steps change no state through an
			// attack.
			Assert.All(sys.ChooseEnemies(e => true), e => Assert.True(e.ForceApplyStatus(StatusType.DeepSleep)));
			Tap(sys, "stepButton");
			Tap(sys, "stepButton");
			var dungeon = MainScene.Current.GetDataBagValue<DialogModelFactory>().Game.DungeonModel;
			// The save read back from storage must match the state of the run still in progress.
			var saved = new InterruptionManager(dungeon.DungeonInterruptionStorage, dungeon.DungeonReplayInterruptionStorage).Read();
			Assert.Equal(Snapshot(sys.ToInterruptionData()), Snapshot(saved));
			// At least one enemy must be saved, so the comparison covers enemies.
			Assert.NotEmpty(saved.EnemyInterruptionDataArray);

			NewPlayer();
			Object.Instantiate(Resources.Load<GameObject>("MainScene"));
			Tap("START");
			// A new MainScene on the same save offers to resume the run, and this answers yes.
			Tap("はい");
			Assert.True(PlayerLoop.RunUntil(Ready));

			Assert.Equal(Snapshot(saved), Snapshot(Sys.ToInterruptionData()));
		}

		[Fact]
		public void SkillFactoryGivesEverySkillTypeItsClass()
		{
			var none = new[] { SkillType.None, SkillType.LuckyPotion, SkillType.ThrowToFront, SkillType.PassionShrink, SkillType.RingOfReflection, SkillType.UseEnemysCrystal, SkillType.UseEnemysCrystalOneTimeOnly };
			// Distinct is needed because enum names sharing a value would make GetValues yield
			// that value twice and ToDictionary throw on the duplicate key.
			var skills = Enum.GetValues(typeof(SkillType)).Cast<SkillType>().Distinct().ToDictionary(x => x, x => Skill(x).GetType().Name);

			Assert.All(none, x => Assert.Equal("SkillNone", skills[x]));
			// Every type outside the list must get a real class.
			Assert.All(skills.Where(x => !none.Contains(x.Key)), x => Assert.NotEqual("SkillNone", x.Value));
			Assert.Equal(
				new[] { "SkillCure", "SkillStealth", "SkillUpgradeEquippedShield", "SkillPercentageDamageInFloor", "SkillAdditionalPersistentPoison", "SkillAlert" },
				new[] { SkillType.CureHp, SkillType.Stealth, SkillType.UpgradeEquippedSheild, SkillType.CrystalPercentageDamageInFloor, SkillType.AdditionalPersistentPoison, SkillType.Alert }.Select(x => skills[x]));
		}

		[Fact]
		public void PotionTrapAndWandSkillsDoWhatTheySayAndRustAndDarknessFollowTheirRules()
		{
			var sys = StartTheBoughtDungeon();
			var player = sys.Player;
			var masters = sys.Masters;
			// Takes 10 HP, so the first potion has something to heal.
			player.DamageHp(10, new DamageCause(CauseType.Hunger, ""), sys.Random);
			var potion = DungeonItemFactory.Create(masters.GetItem(601), null, sys.Random, ItemIdentificationType.All);
			Run(sys, potion.Use(player, sys));
			// Potion 601 first heals to full.
			Assert.Equal(player.MaxHp, player.Hp);
			var maxHp = player.MaxHp;
			Run(sys, potion.Use(player, sys));
			// Drinking it again at full HP must raise MaxHp by 1 to 3.
			Assert.InRange(player.MaxHp, maxHp + 1, maxHp + 3);
			var trap = SkillFactory.Create(new Skill(SkillType.TrapArrow, new[] { 3, 3, 401, 1 }), new SkillOwner(SkillOwnerType.Trap, SkillType.TrapArrow));
			Run(sys, trap.Use(player, sys));
			// The arrow trap's first value, 3, is the damage taken.
			Assert.Equal(player.MaxHp - 3, player.Hp);
			var slime = sys.PlaceEnemy(1, player.Loc.Neighbors().First(x => sys.CanPlaceCharacter(x)), Dir.S, true);
			var from = slime.Loc;
			// Item 801 hitting the slime must move it off its cell and never onto a wall.
			Run(sys, DungeonItemFactory.Create(masters.GetItem(801), null, sys.Random, ItemIdentificationType.All).Hit(player, slime, sys));
			Assert.NotEqual(from, slime.Loc);
			Assert.False(sys.Floor.IsWallCell(slime.Loc));

			var sword = DungeonItemFactory.Create(masters.GetItem(101), null, sys.Random, ItemIdentificationType.All);
			player.AddItem(sword);
			player.EquipWeapon(sword);
			// The limit is one below the sword's value, so exactly one downgrade is allowed.
			var limit = sword.Value - 1;
			Assert.Equal(DowngradingEquipmentResultType.Downgraded, player.DowngradeEquippedWeapon(1, limit, sys.Random));
			Assert.Equal(limit, sword.Value);
			// A second downgrade at the limit reports LowerLimit.
			Assert.Equal(DowngradingEquipmentResultType.LowerLimit, player.DowngradeEquippedWeapon(1, limit, sys.Random));
			// No shield is equipped, so nothing is downgraded.
			Assert.Equal(DowngradingEquipmentResultType.None, player.DowngradeEquippedShield(1, limit, sys.Random));

			var ring = DungeonItemFactory.Create(masters.GetItem(301), new BonusAbility(0, new Ability(AbilityType.DarknessReduction, 50)), sys.Random, ItemIdentificationType.All);
			// Without the ring, darkness 100 is not reduced.
			Assert.Equal(100, SkillBossSkillAttack.DarknessReduction(player, 100));
			player.AddItem(ring);
			player.EquipAccessory(ring);
			// Equipping the ring with DarknessReduction 50 halves darkness 100 to 50.
			Assert.Equal(50, SkillBossSkillAttack.DarknessReduction(player, 100));
		}

		[Fact]
		public void DamageHealingHungerAndLevelUpFollowThePlayersRules()
		{
			var sys = StartTheBoughtDungeon();
			var player = sys.Player;
			var cause = new DamageCause(CauseType.Hunger, "");
			// Damage past MaxHp stops at 0 HP.
			player.DamageHp(player.MaxHp + 5, cause, sys.Random);
			Assert.Equal(0, player.Hp);
			// Healing stops at MaxHp.
			player.HealHp(1000);
			Assert.Equal(player.MaxHp, player.Hp);

			// Satiety stops at 0.
			player.DecreaseSatiety(player.MaxSatiety + 1);
			Assert.Equal(0, player.Satiety);
			var hp = player.Hp;
			Tap(sys, "stepButton");
			// Each step taken at 0 satiety costs 1 HP.
			Assert.Equal(hp - 1, player.Hp);
			Run(sys, Skill(SkillType.Bread, 50).Use(player, sys));
			// Bread 50 from 0 satiety gives exactly 50.
			Assert.Equal(50, player.Satiety);

			// A placeable neighbouring cell that the player can attack directly.
			var cell = player.Loc.Neighbors().First(x => sys.CanPlaceCharacter(x) && sys.Floor.CanDirectAttack(player.Loc, player.Loc.Toward(x)));
			var slime = sys.PlaceEnemy(1, cell, Dir.S, true);
			// Leaves the slime at 1 HP so a single hit kills it.
			slime.DamageHp(slime.Hp - 1, cause, sys.Random);
			player.UpdateDir(player.Loc.Toward(cell));
			var exp = player.Exp;
			// Up to ten attacks, since an attack can miss.
			for (var i = 0; i < 10 && !slime.IsUseless; i++)
				Tap(sys, "attackButton");
			Assert.True(slime.IsUseless);
			// The kill gives exactly the enemy master's Exp.
			Assert.Equal(exp + sys.Masters.GetEnemy(1).Exp, player.Exp);

			var (level, maxHp) = (player.LevelValue, player.MaxHp);
			player.ForceLevelUp(sys.MasterGetter.PlayerExpTable, sys.Random);
			Assert.Equal(level + 1, player.LevelValue);
			// A forced level-up adds one level and 2 to 7 MaxHp.
			Assert.InRange(player.MaxHp, maxHp + 2, maxHp + 7);
			// Exp is set to what the new level requires.
			Assert.Equal(sys.MasterGetter.PlayerExpTable.GetExpRequipedToLevel(level + 1), player.Exp);
		}
	}
}
