/*
 * Declares the integer codes used by the record types and master data: drama and option-menu
 * actions, item, ability, enemy and dungeon categories, storage, selling and identification
 * states, and grid directions. Many enums give one value several names. C# treats such aliases as
 * one constant, so a comparison against any alias matches them all, and a switch cannot list two
 * aliases of the same value as separate cases. Enum.ToString on such a value may return any one of
 * its names. Members without an explicit value number upward from the member before them.
 */
namespace BrateVo.DotRike
{
	// The values below are those of the polymorphic records' discriminators and of the master data
	// (Resources). Names spelled differently by other callers are equal-value aliases.

	public enum GameSettingMasterType { Dungeon = 0, Drama = 1, Storehouse = 2, Cheat = 3, Expedition = 4, Home = 5, Gifts = 6, OptionMenu = 7, GalleryReward = 8 }

	/// <summary>
	/// Values come in groups of tens: 1 to 8, 10 to 14, 20 to 22, and 30. The numbers 9, 15 to 19
	/// and 23 to 29 are not assigned.
	/// </summary>
	public enum DramaActionType
	{
		ShowActor = 1, HideActor = 2, EffectActor = 3, EffectDisplay = 4, MessageWindow = 5, EffectMessageWindow = 6, BackgroundColor = 7, BackgroundImage = 8,
		PlayMusic = 10, StopMusic = 11, PlaySoundEffect = 12, StopSoundEffect = 13, StopAllSoundEffects = 14,
		Exit = 20, LoadSection = 21, BranchSection = 22, ShowNarration = 30,
	}

	public enum OptionMenuType
	{
		HideAdBanner = 1, SoundSetting = 2, SocialSignin = 3, PushNotification = 4, Support = 5, Credit = 6, Opening = 7,
		Ending = 8, SelectLanguage = 9, Restore = 10, Everyplay = 11, OpenUrl = 12, HowToPlay = 13,
		/// <summary>
		/// CriDramaOpening is 7 and CriDramaEnding is 8, so at runtime they cannot be told apart
		/// from Opening and Ending.
		/// </summary>
		CriDramaOpening = Opening, CriDramaEnding = Ending,
	}

	public enum GalleryMasterType { Enemy = 0, Item = 1, Equipment = 2 }

	public enum GalleryAchievementType { Item = 1, Enemy = 2 }

	public enum DocumentItemType { Text = 1, Header = 2, OpenUrlButton = 3 }

	public enum DramaEffectType { Unknown = 0, Shake = 1, Fade = 2 }

	public enum ItemGuideConditionType { Category = 1, MasterId = 2, ItemCategory = Category, ItemMasterId = MasterId }

	public enum ActionRecordType { Dungeon = 1, Expedition = 2 }

	public enum CharacterInterruptionDataType { PlayerInterruptionData = 1, EnemyInterruptionData = 2 }

	public enum ItemCategoryType
	{
		Weapon = 1, Shield = 2, Accessory = 3, Arrow = 4, Food = 5, Potion = 6, Magic = 7, Wand = 8, Gold = 9, Crystal = 10, ExpeditionTicket = 11, Seed = 12,
		/// <summary>
		/// Every alias on this line and the next two resolves to one of the twelve base values 1 to
		/// 12. For example, Sword, HandWeapon and WEAPON are all 1, and RandomDungeonGold is 9.
		/// </summary>
		HandWeapon = Weapon, Sword = Weapon, WEAPON = Weapon,
		HandShield = Shield, DEFENCE = Shield,
		Ring = Accessory, Bow = Arrow, Bread = Food, Scroll = Magic, Rod = Wand, GOLD = Gold, RandomDungeonGold = Gold, Gem = Crystal, StatusCrystal = Crystal, Ticket = ExpeditionTicket,
	}

	public enum AbilityType
	{
		None = 0,
		/// <summary>
		/// The Killer/Protector pairs follow EnemyType order. For an EnemyType value e from 1 to 7,
		/// the Killer is 2e−1 and the Protector is 2e: Dragon is 4, which gives DragonKiller 7 and
		/// DragonProtector 8.
		/// </summary>
		BeastKiller = 1, BeastProtector = 2, InorganicKiller = 3, InorganicProtector = 4, DemiHumanKiller = 5, DemiHumanProtector = 6, DragonKiller = 7, DragonProtector = 8,
		SlimeKiller = 9, SlimeProtector = 10, PlantKiller = 11, PlantProtector = 12, DevilKiller = 13, DevilProtector = 14,
		NoEffectStatusBlindness = 15, NoEffectStatusDeepSleep = 16, NoEffectStatusConfusion = 17, NoEffectStatusDoubleSpeed = 18, NoEffectStatusHalfSpeed = 19, NoEffectStatusSeal = 20, NoEffectPoison = 21,
		PlusAttack = 22, PlusDefence = 23, AttackStatusUp = 24, FireResist = 25, LightResist = 26, ShieldCorrosionResist = 27, NoSatietyDecrease = 28, SatietyDecreasePreventRate = 29,
		TransformationNullification = 30, TrapDamageAbsorbed = 31, DestructionBlastReducsion = 32, FireReduction = 33, ThunderReduction = 34, BlastReduction = 35, IceReduction = 36, DarknessReduction = 37,
		GuardHalveHp = 38, GuardPercentageDamage = 39, GuardSkillSwapHp = 40, GuardSkillSwapLoc = 41, ImmuneToWarp = 42, MonsterReproductionInvalidity = 43, UnconverterForAttackAndDefense = 44,
		Atk = PlusAttack, Def = PlusDefence,
	}

	/// <summary>
	/// The members after None take the implicit values 1 through 7 in the order shown, from Beast
	/// to Devil.
	/// </summary>
	public enum EnemyType { None = 0, Beast, Inorganic, DemiHuman, Dragon, Slime, Plant, Devil }

	public enum DungeonType { Normal = 0, TimeAttack = 1, Tutorial = 2, Puzzle = 3, BossRush = 4, 祭壇 = 5, SetLevel = 6, チュートリアル = Tutorial }

	public enum DungeonResultType
	{
		GameClear = 0, GameOver = 1, EscapeWithAllItems = 2, EscapeWithOnlyEquipments = 3, EscapeWithOnlyWeaponAndShield = 4, QuitMiddle = 5, DataReset = 6, MovieRetry = 7,
		/// <summary>
		/// Aliases exist only for GameClear (0) and GameOver (1); the values 2 to 7 each have a
		/// single name.
		/// </summary>
		Clear = GameClear, Win = GameClear, 踏破 = GameClear, Defeat = GameOver, Failed = GameOver, 死亡 = GameOver,
	}

	public enum DungeonUnidentifiableItemType
	{
		/// <summary>
		/// Implicit numbering runs from None at 0 to DungeonAll at 7.
		/// </summary>
		None = 0, WandOfEmpty, PotionAndWandOfEmpty, AccessoryAndWandOfEmpty, PotionAccessoryAndWandOfEmpty, PotionWeaponShield, PotionWeaponShieldAccessory, DungeonAll,
	}

	public enum DungeonBgmType { Normal = 0, Boss, Field, Forest, Ice, Remains, SatanCastle1, SatanCastle2, Volcano }

	public enum EnemyDropItemTableType { EnemyDropItemMaster = 0 }

	public enum EnemyAttackMotionType { Goblin_Knight = 0, Kamae = 1 }

	public enum SkillConditionType
	{
		None = 0, Anytime, Neighbor, NeighborAndDirectAttack, NeighborOrSameRoom, SameRoom, SameRoomOrNeighbor, StraightLine, StraightLineInRoom,
	}

	public enum SkillMotionType { OnlyPlay = 0, Ability, Stay, Steal }

	public enum FadeMode { In = 0, Out = 1 }

	public enum FontSizeType { Normal = 0, Small = 1, Large = 2, ExtraLarge = 3 }

	/// <summary>
	/// The nine anchors are numbered row by row in a 3×3 grid, so row = value / 3 and column =
	/// value % 3. For example, MiddleRight is 5, which is row 1, column 2.
	/// </summary>
	public enum DramaMessageAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	/// <summary>ドラマの種類。値はそのドラマを持つ DramaMaster の ID です。</summary>
	public enum DramaCategory { Title = 10, Help = 11, HintFromFairy = 12, GiftFromFairy = 13 }

	/// <summary>言語。小文字にした名前が資源のフォルダー名です。</summary>
	public enum LanguageCode { Undefined = 0, Ja_JP = 1, ja = Ja_JP }

	public enum ClientPlatformType { Editor = 0, Standalone = 1, AppStore = 2, GooglePlay = 3 }

	public enum ItemStorageType { Baggage = 0, Storehouse = 1, BaggageOrDeck = Baggage }

	public enum ExpeditionCharacterType { Slash = 0, Mob = 1, Boss = 2 }

	public enum ProductType { Consumable = 0 }

	public enum SellingType { Anytime = 0, JustOnce = 1, Always = Anytime }

	/// <summary>
	/// Implicit numbering gives False 1, Alias 2, Identified 3, IdentifiedDirectly 4, Equip 5 and
	/// ReadScroll 6.
	/// </summary>
	public enum ItemIdentificationState { None = 0, False, Alias, Identified, IdentifiedDirectly, Equip, ReadScroll }

	/// <summary>8 方向 (S から時計回り、斜めが奇数) と、正面を向く Center、向きのない None。</summary>
	public enum Dir
	{
		/// <summary>
		/// Opposite compass directions differ by 4 modulo 8, for example SW 1 and NE 5. Center (8)
		/// and None (9) lie outside that cycle.
		/// </summary>
		S = 0, SW = 1, W = 2, NW = 3, N = 4, NE = 5, E = 6, SE = 7, Center = 8, None = 9,
		Down = S, South = S, Lower = S, Front = S,
		LeftDown = SW, DownLeft = SW, LowerLeft = SW, SouthWest = SW, FrontLeft = SW,
		Left = W, West = W,
		LeftUp = NW, UpLeft = NW, UpperLeft = NW, NorthWest = NW, RearLeft = NW,
		Up = N, North = N, Upper = N, Rear = N,
		RightUp = NE, UpRight = NE, UpperRight = NE, NorthEast = NE, RearRight = NE,
		Right = E, East = E,
		RightDown = SE, DownRight = SE, LowerRight = SE, SouthEast = SE, FrontRight = SE,
		// SkillBabyDragonFireBreath のスプライトの向き (0 度 = 下から反時計回り)
		L = S, LB = SE, B = E, BF = NE, R = N, LBF = NW, F = W, LF = SW,
		// ホーム画面: D = 下、UpDown = 正面 (Center)、DIRn = テンキーの並び
		D = S, UpDown = Center,
		DIR1 = SW, DIR2 = S, DIR3 = SE, DIR4 = W, DIR6 = E, DIR7 = NW, DIR8 = N, DIR9 = NE,
	}
}
