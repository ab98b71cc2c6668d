/*
 * Loads master tables from JSON text and checks how the repository parses them, links records and
 * draws abilities from them. JsonTables serves each table's JSON by path, and Load hands it with a
 * JsonSerializerFactory to MasterRepository.LoadAsync. The serializer is also exercised directly
 * on polymorphic GameSettingMaster arrays: a round trip must keep subtypes, and a bad
 * discriminator must throw. The last test opens the masters through TestGame instead and checks
 * that every SkillType except None is named by an item, trap or enemy row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Serialization.Json;
using WelneLio.Randoms;
using WelneLio.Resource;
using Xunit;

namespace DotRike.Tests
{
	/// <summary>Master tables as JSON text, by resource path ("ItemMaster.ItemMaster"); a table not given is empty.</summary>
	sealed class JsonTables : IResourceProvider
	{
		/// <summary>
		/// Keyed by table name, the part of the resource path before its first '.'.
		/// </summary>
		readonly Dictionary<string, string> _tables;
		public JsonTables(Dictionary<string, string> tables) => _tables = tables;
		/// <summary>
		/// Answers every path with the table's UTF-8 bytes, or "[]" when the table is absent, so
		/// any table not given loads as empty. The (T)(object) cast succeeds only when T is byte[];
		/// any other T throws InvalidCastException.
		/// </summary>
		public Task<T> LoadAsync<T>(string path) =>
			Task.FromResult((T)(object)Encoding.UTF8.GetBytes(_tables.TryGetValue(path.Split('.')[0], out var json) ? json : "[]"));
	}

	public class MasterDataTests
	{
		/// <summary>
		/// Loading completes synchronously underneath, since each LoadAsync result is already
		/// finished through Task.FromResult.
		/// </summary>
		static Task<MasterRepository> Load(Dictionary<string, string> tables) =>
			MasterRepository.LoadAsync(new JsonTables(tables), new JsonSerializerFactory(), CancellationToken.None);

		[Fact]
		public async Task LoadedTablesAreFoundThroughTheLookUps()
		{
			// Item 11 leaves out rank and ability and sets order_internal to null, so a missing or
			// null field must not stop the load.
			var masters = await Load(new Dictionary<string, string>
			{
				["ItemMaster"] = @"[{""id"": 10, ""rank"": 1, ""name"": ""Sword"", ""type"": 1, ""ability"": {""id"": 22, ""value"": 3}},
				                    {""id"": 11, ""name"": ""Bread"", ""type"": 5, ""order_internal"": null}]",
				["LanguageMaster"] = @"[{""code"": 1, ""name"": ""日本語""}]",
				["TermDefinitionMaster"] = @"[{""key"": ""Home.Shop"", ""display_term"": ""ショップ""}]",
				["FloorSettingMaster"] = @"[{""id"": 3, ""floor_row_size"": 40, ""is_spotlight"": true, ""fixed_floor_id"": null}]",
				["FloorMaster"] = @"[{""id"": 7, ""setting_id"": 3}]",
				["GameSettingMaster"] = @"[{""$type"": 2, ""id"": 2, ""default_storehouse_capacity"": 30, ""extend_storehouse_capacity_product_master_ids"": []}]",
			});

			// The numeric JSON values become enums: item type 1 is read as Weapon and ability id
			// 22 as PlusAttack.
			Assert.Equal("Sword", masters.GetItem(10).Name);
			Assert.Equal(ItemCategoryType.Weapon, masters.GetItem(10).Type);
			Assert.Equal(AbilityType.PlusAttack, masters.GetItem(10).Ability.Id);
			// Item 11 had no ability object, so Ability stays null rather than holding a default.
			Assert.Null(masters.GetItem(11).Ability);
			// An unknown id and a null id both give null rather than throwing.
			Assert.Null(masters.GetItem(12));
			Assert.Null(masters.GetItem((int?)null));
			// Language code 1 from the table is looked up as LanguageCode.Ja_JP.
			Assert.Equal("日本語", masters.GetLanguage(LanguageCode.Ja_JP).Name);
			Assert.Equal("ショップ", masters.GetTermDefinition("Home.Shop").DisplayTerm);
			Assert.Null(masters.GetTermDefinition("Home.Missing"));
			// The $type 2 row of GameSettingMaster supplies StorehouseSettingMaster, whose
			// capacity 30 is read back.
			Assert.Equal(30, masters.StorehouseSettingMaster.DefaultStorehouseCapacity);
			// records that hold ids are given the repository, so their links resolve
			var setting = masters.GetFloor(7).FloorSettingMaster;
			// Floor 7 holds only setting_id 3, so reaching row size 40 proves the floor record was
			// given the repository to resolve the link.
			Assert.Equal(40, setting.FloorRowSize);
			Assert.True(setting.IsSpotlight);
			// A null fixed_floor_id stays null after the load.
			Assert.Null(setting.FixedFloorId);
		}

		[Fact]
		public void PolymorphicRecordsKeepTheirTypeThroughJson()
		{
			var serializer = new JsonSerializerFactory();
			var rows = new GameSettingMaster[]
			{
				new GameSettingMasterOptionMenu(7, new OptionMenu[] { new OptionMenuOpenUrl("Support", "https://example.invalid/"), new OptionMenuSoundSetting("Sound") }),
				new GameSettingMasterHome(5, hideAdBannerProductMasterId: 4),
			};

			// Serializes to bytes and reads back as the base type, so only the written
			// discriminator can restore each subtype.
			var read = serializer.DeserializeFromBytes<GameSettingMaster[]>(serializer.SerializeToBytes(rows));

			var options = Assert.IsType<GameSettingMasterOptionMenu>(read[0]);
			Assert.Equal(GameSettingMasterType.OptionMenu, options.Discriminator);
			var url = Assert.IsType<OptionMenuOpenUrl>(options.Items[0]);
			// Both fields are compared in one tuple, so a swap of title and URL also fails.
			Assert.Equal(("Support", "https://example.invalid/"), (url.Title, url.Url));
			// The nested OptionMenu array keeps its subtypes too, each in its own position.
			Assert.IsType<OptionMenuSoundSetting>(options.Items[1]);
			Assert.Equal(4, Assert.IsType<GameSettingMasterHome>(read[1]).HideAdBannerProductMasterId);
		}

		[Fact]
		public void UnknownOrMissingDiscriminatorIsAnError()
		{
			var serializer = new JsonSerializerFactory();
			// Discriminator 42 matches no subtype and must throw JsonDeserializerException.
			Assert.Throws<JsonDeserializerException>(() => serializer.DeserializeFromString<GameSettingMaster[]>(@"[{""$type"": 42, ""id"": 42}]"));
			// A row with no $type at all throws the same exception instead of falling back to a
			// default subtype.
			Assert.Throws<JsonDeserializerException>(() => serializer.DeserializeFromString<GameSettingMaster[]>(@"[{""id"": 0}]"));
		}

		[Fact]
		public async Task ProductsAreLinkedToWhatTheyUnlockEvenAfterAnUnreferencedOne()
		{
			// Product 1 comes first and no character names it. Character 5 unlocks through product
			// 2, a $type 3 condition, and that link must still be set.
			var masters = await Load(new Dictionary<string, string>
			{
				["ProductMaster"] = @"[{""id"": 1, ""name"": ""Unused""}, {""id"": 2, ""name"": ""Hero""}]",
				["CharacterMaster"] = @"[{""id"": 5, ""name"": ""Hero"", ""unlock_condition"": {""$type"": 3, ""product_master_id"": 2}}]",
			});

			Assert.Equal(5, masters.GetProduct(2).CharacterMaster?.Id);
		}

		[Fact]
		public async Task RedrawingKeepsTheAbilityWhenNoBetterOneCanBeDrawn()
		{
			// The lottery's only entry, at probability 10000, is PlusAttack 3, the same ability
			// the item already has.
			var masters = await Load(new Dictionary<string, string>
			{
				["ItemMaster"] = @"[{""id"": 10, ""rank"": 1, ""name"": ""Sword"", ""type"": 1}]",
				["BonusAbilityLotteryMaster"] = @"[{""type"": 1, ""lottery_tables"": [{""rank"": 1, ""items"": [{""ability"": {""id"": 22, ""value"": 3}, ""probability"": 10000}]}]}]",
			});
			// Matches the only entry that can be drawn, so a redraw cannot find a different
			// ability.
			var old = new Ability(AbilityType.PlusAttack, 3);

			// Runs on another thread so that a redraw that keeps drawing fails through the timeout
			// below instead of hanging the test run.
			var redraw = Task.Run(() => masters.RedrawAbility(1, old, masters.GetItem(10), new XorshiftRandom(1)));

			Assert.True(redraw.Wait(5000));
			// The original instance must come back, not an equal copy.
			Assert.Same(old, redraw.Result.Ability);
		}

		[Fact]
		public async Task BonusAbilityIsDrawnFromTheFloorBandAndRankTables()
		{
			// Sword rank 1 plus the low band's 1 gives rank 2, whose only entry is ability 22
			// value 2. The high band's 4 gives 5, which the test expects as CorrectedRank 3, the
			// highest rank with a table.
			var masters = await Load(new Dictionary<string, string>
			{
				["ItemMaster"] = @"[{""id"": 10, ""rank"": 1, ""name"": ""Sword"", ""type"": 1}]",
				["BonusAbilityLotteryMaster"] = @"[{""type"": 1, ""lottery_tables"": [
					{""rank"": 2, ""items"": [{""ability"": {""id"": 22, ""value"": 2}, ""probability"": 10000}]},
					{""rank"": 3, ""items"": [{""ability"": {""id"": 23, ""value"": 5}, ""probability"": 10000}]}]}]",
				// floors 1-5 add one rank, floors 6-10 add four (more than the top rank, 3)
				["DungeonMaster"] = @"[{""id"": 1, ""bonus_ability_rank_lottery_tables"": [
					{""max_floor"": 5, ""items"": [{""value"": 1, ""probability"": 100}]},
					{""max_floor"": 5, ""items"": [{""value"": 4, ""probability"": 100}]}]}]",
			});
			var dungeon = masters.GetDungeon(1);
			var sword = masters.GetItem(10);
			// One seeded random is shared by the three draws, so each run draws the same results.
			var random = new XorshiftRandom(7);

			var low = dungeon.LotteryAbility(sword, 3, random);
			var high = dungeon.LotteryAbility(sword, 8, random);

			Assert.Equal((2, AbilityType.PlusAttack, 2), (low.CorrectedRank, low.Ability.Id, low.Ability.Value));
			Assert.Equal((3, AbilityType.PlusDefence, 5), (high.CorrectedRank, high.Ability.Id, high.Ability.Value));
			// Floor 11 lies past every band the expected results use, so nothing is drawn.
			Assert.Null(dungeon.LotteryAbility(sword, 11, random));
		}

		[Fact]
		public void EverySkillTypeIsNamedByAnItemTrapOrEnemyRowOfTheLoadedMasters()
		{
			// Uses the full game data from TestGame rather than JSON given here, and disposes it
			// when the test ends.
			using var test = new TestGame();
			var masters = test.Open().Masters;
			var named = masters.Items.Select(x => x.Skill).Concat(masters.Traps.Select(x => x.Skill)).Concat(masters.Enemys.Select(x => x.Skill))
				.Where(x => x != null).Select(x => x.Id);

			// Every SkillType except None must appear among the skills named by non-null item,
			// trap or enemy skills.
			Assert.Empty(Enum.GetValues(typeof(SkillType)).Cast<SkillType>().Where(x => x != SkillType.None).Except(named));
		}
	}
}
