/*
 * Collects shared in-game constants and enums: easing curves, layer name strings, map characters,
 * enemy image ids, and the states and action kinds for turns, items and skills. Most enums number
 * their members from zero in declaration order, so reordering them changes any stored value.
 * EaseType, SkillDamageAttribute and ItemIdentificationType set their numbers explicitly. Two
 * enums are bit flags meant to be combined with bitwise operators.
 */
namespace InGame
{
    public enum EaseType
    {
        /// <summary>
        /// Numbers run 0 to 29 in In, Out, InOut triples per curve family, so new curves should be
        /// appended to keep existing numbers stable.
        /// </summary>
        InQuad = 0, OutQuad = 1, InOutQuad = 2, InCubic = 3, OutCubic = 4, InOutCubic = 5, InQuart = 6, OutQuart = 7, InOutQuart = 8, InQuint = 9, OutQuint = 10, InOutQuint = 11, InSine = 12, OutSine = 13, InOutSine = 14, InExpo = 15, OutExpo = 16, InOutExpo = 17, InCirc = 18, OutCirc = 19, InOutCirc = 20, InElastic = 21, OutElastic = 22, InOutElastic = 23, InBack = 24, OutBack = 25, InOutBack = 26, InBounce = 27, OutBounce = 28, InOutBounce = 29
    }

    /// <summary>
    /// The string values differ from the member names (ItemLayer is "Item Layer"), so search by
    /// value when tracing where a layer is used.
    /// </summary>
    public static class LayerName
    {
        public const string Floor = "Floor Layer";

        public const string Map = "Map Layer";

        public const string Minimap = "Minimap Layer";

        public const string MinimapUnder = "MinimapUnder Layer";

        public const string Spotlight = "Spotlight Layer";

        public const string ItemLayer = "Item Layer";
    }

    
    public enum WalkingMode
    {
        Walking, Dash, Stepping
    }
    
    public enum PlayerActType
    {
        None, Move, Stepping, Attack, Swing, UseOwnItem, PutOwnItem, ThrowOwnItem, UseFootItem, ThrowFootItem, TakeFootItem, ShootArrow, Sleep, Discard, FireTrapByFootCommand, IdentifyOwnItemByOwnItem, IdentifyOwnItemByFootItem, EncounterMimic, SwapFootItem, ApplyOwnItemByOwnItem, ApplyOwnItemByFootItem
    }

    /// <summary>
    /// Cell characters for text maps: space for nothing, '#' wall, '.' room, '+' passage, '~'
    /// water; being const char, they work as switch case labels.
    /// </summary>
    public static class MapChar
    {
        public const char None = ' ';

        public const char Wall = '#';

        public const char Room = '.';

        public const char Passage = '+';

        public const char Water = '~';
    }
    
    public enum FindFrontResultType
    {
        Nothing, Character, Wall
    }

    /// <summary>
    /// Ids skip numbers (1, 2, 3, then 5, 10, 11), so they are not a dense range and can't serve as
    /// array indexes.
    /// </summary>
    public static class EnemyImageId
    {
        public const int Slime = 1;

        public const int Succubus = 2;

        public const int Fairy = 3;

        public const int PoisonSlime = 5;

        public const int RedSlime = 10;

        public const int MetalSlime = 11;

        public const int Bomber = 15;

        public const int Devil = 18;

        public const int DevilDragon = 19;

        public const int QueenSlime = 26;

        public const int DarkDragon = 28;

        public const int FairyPrincess = 31;

        public const int RoadBear = 32;

        public const int Bomber2 = 34;

        public const int SuccubusQueen = 35;

        public const int MetalKingSlime = 40;

        public const int Ghost = 42;

        public const int Ghost2 = 43;

        public const int Guardian = 46;

        public const int Healer = 47;

        public const int Healer2 = 48;

        public const int Blocker = 51;

        public const int QueenChild = 57;

        public const int GeneralKnight = 58;
    }

    public enum EnemyPassiveAct
    {
        None, Blast, Division, Warp
    }

    public enum SkillOwnerType
    {
        Enemy, Item, Trap
    }

    public enum SkillExecuteType
    {
        Normal, TargetSelection
    }

    /// <summary>
    /// Values are explicit, with Thunder at 5 after PercentageDamage at 4, so a new member needs
    /// its own unused number.
    /// </summary>
    public enum SkillDamageAttribute
    {
        None = 0,
        Fire = 1,
        Ice = 2,
        Blast = 3,
        PercentageDamage = 4,
        Thunder = 5
    }

    public enum ShootArrowCauseType
    {
        Owned, Equipped, FootPlaced
    }
    
    
    public enum ItemActionType
    {
        Close, Use, Throw, Put, Take, Exchange
    }

    public enum TrapActionType
    {
        Close, Fire
    }

    public enum EquipResult
    {
        Equipped, Removed, EquippedCursed, CannotRemoveForCursed
    }

    public enum MasterSelection
    {
        Debug, Release
    }

    /// <summary>
    /// Bits 0 to 2 give 1, 2 and 4, so PersistentPoison | Guardian is 5; there is no zero member,
    /// so an empty set has no name.
    /// </summary>
    [System.Flags]
    public enum SystemEventFlags
    {
        PersistentPoison = 1 << 0, Squall = 1 << 1, Guardian = 1 << 2
    }

    /// <summary>
    /// One bit per item category, from Arrow 1 to Weapon 256, so Food | Wand is 2 + 128 = 130. All
    /// is -1, every bit set, so All &amp; x equals x for any category.
    /// </summary>
    [System.Flags]
    public enum ItemIdentificationType
    {
        None = 0,
        Arrow = 1 << 0,
        Food = 1 << 1,
        Gold = 1 << 2,
        Magic = 1 << 3,
        Potion = 1 << 4,
        Accessory = 1 << 5,
        Shield = 1 << 6,
        Wand = 1 << 7,
        Weapon = 1 << 8,
        All = -1
    }

    /// <summary>
    /// None is declared last, so default(GameState) is WaitInput, not None. Each _WaitForRunningAct
    /// member is declared before its plain counterpart.
    /// </summary>
    public enum GameState
    {
        WaitInput,
        ReplayWaiting,
        ReplayItemSelecting,
        Act,
        TurnStart,
        TurnEnding,
        TurnEnded,
        ConfirmStairsDialog,
        PlayerDie_WaitForRunningAct,
        PlayerDie,
        PlayerRevive_WaitForRunningAct,
        PlayerRevive,
        PlayerReviveInTutorial_WaitForRunningAct,
        PlayerReviveInTutorial,
        PlayerDiedInPuzzle_WaitForRunningAct,
        PlayerDiedInPuzzle,
        DevilDied_WaitForRunningAct,
        BossDied_WaitForRunningAct,
        DevilDied,
        BossDied,
        NextFloorTransition,
        FloorEntered,
        ContinueFromInterruptionData,
        DisplayItemWindow,
        DisplayFootItemCommandWindow,
        DisplayFootTrapCommandWindow,
        DisplayDialog,
        DisplayMinimap,
        ChangeInDirection,
        HelpStartPlay,
        HelpPlaying,
        TurnStartEvent,
        None
    }

    
    public enum NpcImageId
    {
        FairyRed, FairyBlue, FairyQueen, Witch, Cat
    }
    
    public enum SSPlayerEquipmentWeaponRestoreState
    {
        None, Visible, VisibleAndImage
    }

    public enum EnemyTransformationType
    {
        Dungeon, FloorPopupOnly
    }

    public enum KeyPadInputType
    {
        None, Move
    }

    public enum PopupFontColor
    {
        Blue, Green, Red, White, Yellow
    }

    public enum SnapshotType
    {
        FloorMoved, FloorEventOccured
    }

    public enum TurnEndedEvent
    {
        SaveInterruptionData, SaveBossDeathReplayData
    }

    public enum TurnStartEvent
    {
        None,
        WitchEventInDevilFloor,
        WitchEventInDevilDragonFloor
    }

    /// <summary>
    /// Success is zero, so a default-initialized result reads as Success.
    /// </summary>
    public enum ValidateResultType
    {
        Success, 
        VersionDifference,
        Error
    }
}
