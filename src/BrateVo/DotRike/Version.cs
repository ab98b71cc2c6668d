/*
 * Holds one string per master data table, 27 in all, and exposes them to a record serializer by
 * field index. The static constructor registers the layout with TypeRepository. It pairs each
 * snake_case wire name with the index that Get and Set switch on and that DataMember Order uses. A
 * reader builds an all-null instance through the registered factory and fills it with Set. Equals
 * and GetHashCode both cover all 27 strings, so instances with the same values compare equal and
 * hash alike. Latest builds a fresh instance whose fields all share one string.
 */
using System;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    [DataContract]
    public class MasterVersion : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, System.IEquatable<MasterVersion>
    {
        /// <summary>
        /// Orders 0 to 26 run in the same sequence as the constructor parameters, the registered
        /// field list and the Get and Set cases. Inserting a field in the middle would shift every
        /// later index in all four places at once.
        /// </summary>
        [DataMember(Order = 0)]
        public string Drama { get; set; }

        [DataMember(Order = 1)]
        public string Dungeon { get; set; }

        [DataMember(Order = 2)]
        public string EnemyDropItem { get; set; }

        [DataMember(Order = 3)]
        public string Enemy { get; set; }

        [DataMember(Order = 4)]
        public string FloorEnemy { get; set; }

        [DataMember(Order = 5)]
        public string FloorItem { get; set; }

        [DataMember(Order = 6)]
        public string Floor { get; set; }

        [DataMember(Order = 7)]
        public string FloorSetting { get; set; }

        [DataMember(Order = 8)]
        public string FloorTrap { get; set; }

        [DataMember(Order = 9)]
        public string GameSetting { get; set; }

        [DataMember(Order = 10)]
        public string ItemGuide { get; set; }

        [DataMember(Order = 11)]
        public string Item { get; set; }

        [DataMember(Order = 12)]
        public string PlayerExp { get; set; }

        [DataMember(Order = 13)]
        public string Trap { get; set; }

        [DataMember(Order = 14)]
        public string Character { get; set; }

        [DataMember(Order = 15)]
        public string TermDefinition { get; set; }

        [DataMember(Order = 16)]
        public string Expedition { get; set; }

        [DataMember(Order = 17)]
        public string Product { get; set; }

        [DataMember(Order = 18)]
        public string Language { get; set; }

        [DataMember(Order = 19)]
        public string FixedFloor { get; set; }

        [DataMember(Order = 20)]
        public string Alias { get; set; }

        [DataMember(Order = 21)]
        public string Shop { get; set; }

        [DataMember(Order = 22)]
        public string BonusAbilityLottery { get; set; }

        [DataMember(Order = 23)]
        public string Tips { get; set; }

        [DataMember(Order = 24)]
        public string Help { get; set; }

        [DataMember(Order = 25)]
        public string Gift { get; set; }

        [DataMember(Order = 26)]
        public string Gallery { get; set; }

        /// <summary>
        /// Every parameter defaults to null, so new MasterVersion() leaves all 27 fields null.
        /// Latest starts from that state before its object initializer overwrites the fields.
        /// </summary>
        public MasterVersion(string drama = null, string dungeon = null, string enemyDropItem = null, string enemy = null, string floorEnemy = null, string floorItem = null, string floor = null, string floorSetting = null, string floorTrap = null, string gameSetting = null, string itemGuide = null, string item = null, string playerExp = null, string trap = null, string character = null, string termDefinition = null, string expedition = null, string product = null, string language = null, string fixedFloor = null, string @alias = null, string shop = null, string bonusAbilityLottery = null, string tips = null, string help = null, string gift = null, string gallery = null)
        {
            this.Drama = drama;
            this.Dungeon = dungeon;
            this.EnemyDropItem = enemyDropItem;
            this.Enemy = enemy;
            this.FloorEnemy = floorEnemy;
            this.FloorItem = floorItem;
            this.Floor = floor;
            this.FloorSetting = floorSetting;
            this.FloorTrap = floorTrap;
            this.GameSetting = gameSetting;
            this.ItemGuide = itemGuide;
            this.Item = item;
            this.PlayerExp = playerExp;
            this.Trap = trap;
            this.Character = character;
            this.TermDefinition = termDefinition;
            this.Expedition = expedition;
            this.Product = product;
            this.Language = language;
            this.FixedFloor = fixedFloor;
            this.Alias = @alias;
            this.Shop = shop;
            this.BonusAbilityLottery = bonusAbilityLottery;
            this.Tips = tips;
            this.Help = help;
            this.Gift = gift;
            this.Gallery = gallery;
        }

        /// <summary>
        /// Runs once before MasterVersion is first used, so the type's layout is registered by the
        /// time any instance can be created or read.
        /// </summary>
        static MasterVersion()
        {
            // The array is sized to exactly 27 and names each field in snake_case with its index;
            // for example, EnemyDropItem is registered as enemy_drop_item at index 2, matching
            // case 2 in Get and Set. The factory lambda passes null for all 27 parameters, which
            // gives the same all-null instance as the parameterless call.
            TypeRepository.Register(typeof (MasterVersion), new ComplexTypeInfo(typeof (MasterVersion), new RecordFieldInfo[27]
            {
                new RecordFieldInfo(typeof(string), "drama", 0, false),
                new RecordFieldInfo(typeof(string), "dungeon", 1, false),
                new RecordFieldInfo(typeof(string), "enemy_drop_item", 2, false),
                new RecordFieldInfo(typeof(string), "enemy", 3, false),
                new RecordFieldInfo(typeof(string), "floor_enemy", 4, false),
                new RecordFieldInfo(typeof(string), "floor_item", 5, false),
                new RecordFieldInfo(typeof(string), "floor", 6, false),
                new RecordFieldInfo(typeof(string), "floor_setting", 7, false),
                new RecordFieldInfo(typeof(string), "floor_trap", 8, false),
                new RecordFieldInfo(typeof(string), "game_setting", 9, false),
                new RecordFieldInfo(typeof(string), "item_guide", 10, false),
                new RecordFieldInfo(typeof(string), "item", 11, false),
                new RecordFieldInfo(typeof(string), "player_exp", 12, false),
                new RecordFieldInfo(typeof(string), "trap", 13, false),
                new RecordFieldInfo(typeof(string), "character", 14, false),
                new RecordFieldInfo(typeof(string), "term_definition", 15, false),
                new RecordFieldInfo(typeof(string), "expedition", 16, false),
                new RecordFieldInfo(typeof(string), "product", 17, false),
                new RecordFieldInfo(typeof(string), "language", 18, false),
                new RecordFieldInfo(typeof(string), "fixed_floor", 19, false),
                new RecordFieldInfo(typeof(string), "alias", 20, false),
                new RecordFieldInfo(typeof(string), "shop", 21, false),
                new RecordFieldInfo(typeof(string), "bonus_ability_lottery", 22, false),
                new RecordFieldInfo(typeof(string), "tips", 23, false),
                new RecordFieldInfo(typeof(string), "help", 24, false),
                new RecordFieldInfo(typeof(string), "gift", 25, false),
                new RecordFieldInfo(typeof(string), "gallery", 26, false)
            }, 1831434290, () => new MasterVersion(null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null), null));
        }

        /// <summary>
        /// Reads a field by its registered index; for example, index 20 returns Alias and index 26
        /// returns Gallery. A negative or out-of-range index falls to default and returns null
        /// rather than throwing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Drama;
                case 1:
                    return Dungeon;
                case 2:
                    return EnemyDropItem;
                case 3:
                    return Enemy;
                case 4:
                    return FloorEnemy;
                case 5:
                    return FloorItem;
                case 6:
                    return Floor;
                case 7:
                    return FloorSetting;
                case 8:
                    return FloorTrap;
                case 9:
                    return GameSetting;
                case 10:
                    return ItemGuide;
                case 11:
                    return Item;
                case 12:
                    return PlayerExp;
                case 13:
                    return Trap;
                case 14:
                    return Character;
                case 15:
                    return TermDefinition;
                case 16:
                    return Expedition;
                case 17:
                    return Product;
                case 18:
                    return Language;
                case 19:
                    return FixedFloor;
                case 20:
                    return Alias;
                case 21:
                    return Shop;
                case 22:
                    return BonusAbilityLottery;
                case 23:
                    return Tips;
                case 24:
                    return Help;
                case 25:
                    return Gift;
                case 26:
                    return Gallery;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Every field is a string, so there is nothing numeric to read, and a new Number() comes
        /// back for any index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return new Number();
        }

        /// <summary>
        /// Writes a field by index after casting the value to string. A null clears the field, a
        /// non-string object throws InvalidCastException, and an index outside 0 to 26 matches no
        /// case and is ignored without error.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            // The case numbers mirror Get exactly, so a value written at an index reads back from
            // the same index.
            switch (index)
            {
                case 0:
                    this.Drama = (string)value;
                    break;
                case 1:
                    this.Dungeon = (string)value;
                    break;
                case 2:
                    this.EnemyDropItem = (string)value;
                    break;
                case 3:
                    this.Enemy = (string)value;
                    break;
                case 4:
                    this.FloorEnemy = (string)value;
                    break;
                case 5:
                    this.FloorItem = (string)value;
                    break;
                case 6:
                    this.Floor = (string)value;
                    break;
                case 7:
                    this.FloorSetting = (string)value;
                    break;
                case 8:
                    this.FloorTrap = (string)value;
                    break;
                case 9:
                    this.GameSetting = (string)value;
                    break;
                case 10:
                    this.ItemGuide = (string)value;
                    break;
                case 11:
                    this.Item = (string)value;
                    break;
                case 12:
                    this.PlayerExp = (string)value;
                    break;
                case 13:
                    this.Trap = (string)value;
                    break;
                case 14:
                    this.Character = (string)value;
                    break;
                case 15:
                    this.TermDefinition = (string)value;
                    break;
                case 16:
                    this.Expedition = (string)value;
                    break;
                case 17:
                    this.Product = (string)value;
                    break;
                case 18:
                    this.Language = (string)value;
                    break;
                case 19:
                    this.FixedFloor = (string)value;
                    break;
                case 20:
                    this.Alias = (string)value;
                    break;
                case 21:
                    this.Shop = (string)value;
                    break;
                case 22:
                    this.BonusAbilityLottery = (string)value;
                    break;
                case 23:
                    this.Tips = (string)value;
                    break;
                case 24:
                    this.Help = (string)value;
                    break;
                case 25:
                    this.Gift = (string)value;
                    break;
                case 26:
                    this.Gallery = (string)value;
                    break;
            }
        }

        /// <summary>
        /// There are no numeric fields, so every call does nothing, whatever the index or value.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }

        /// <summary>
        /// XORs the hash codes of the non-null fields, so a null field contributes nothing and the
        /// result does not depend on which field holds which value. For example, an instance with
        /// only Drama set hashes to Drama.GetHashCode(). One with only Dungeon set to the same
        /// string gets the same hash, and Equals then tells the two apart.
        /// </summary>
        public override int GetHashCode()
        {
            // Starting from 0 means an instance with every field null hashes to 0.
            int num = 0;
            if (this.Alias != null)
                num ^= this.Alias.GetHashCode();
            if (this.BonusAbilityLottery != null)
                num ^= this.BonusAbilityLottery.GetHashCode();
            if (this.Character != null)
                num ^= this.Character.GetHashCode();
            if (this.Drama != null)
                num ^= this.Drama.GetHashCode();
            if (this.Dungeon != null)
                num ^= this.Dungeon.GetHashCode();
            if (this.EnemyDropItem != null)
                num ^= this.EnemyDropItem.GetHashCode();
            if (this.Enemy != null)
                num ^= this.Enemy.GetHashCode();
            if (this.Expedition != null)
                num ^= this.Expedition.GetHashCode();
            if (this.FixedFloor != null)
                num ^= this.FixedFloor.GetHashCode();
            if (this.FloorEnemy != null)
                num ^= this.FloorEnemy.GetHashCode();
            if (this.FloorItem != null)
                num ^= this.FloorItem.GetHashCode();
            if (this.Floor != null)
                num ^= this.Floor.GetHashCode();
            if (this.FloorSetting != null)
                num ^= this.FloorSetting.GetHashCode();
            if (this.FloorTrap != null)
                num ^= this.FloorTrap.GetHashCode();
            if (this.GameSetting != null)
                num ^= this.GameSetting.GetHashCode();
            if (this.Gift != null)
                num ^= this.Gift.GetHashCode();
            if (this.Help != null)
                num ^= this.Help.GetHashCode();
            if (this.ItemGuide != null)
                num ^= this.ItemGuide.GetHashCode();
            if (this.Item != null)
                num ^= this.Item.GetHashCode();
            if (this.Language != null)
                num ^= this.Language.GetHashCode();
            if (this.PlayerExp != null)
                num ^= this.PlayerExp.GetHashCode();
            if (this.Product != null)
                num ^= this.Product.GetHashCode();
            if (this.Shop != null)
                num ^= this.Shop.GetHashCode();
            if (this.TermDefinition != null)
                num ^= this.TermDefinition.GetHashCode();
            if (this.Tips != null)
                num ^= this.Tips.GetHashCode();
            if (this.Trap != null)
                num ^= this.Trap.GetHashCode();
            // Gallery is visited last here and compared last in Equals. Every field must stay in
            // both methods so that equal instances keep equal hashes.
            if (this.Gallery != null)
                num ^= this.Gallery.GetHashCode();
            return num;
        }

        /// <summary>
        /// Returns false for null or for any object that is not a MasterVersion; otherwise it
        /// defers to the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            MasterVersion masterVersion = obj as MasterVersion;
            if (masterVersion == null)
                return false;
            return this.Equals(masterVersion);
        }

        public bool Equals(MasterVersion other)
        {
            // A null argument returns false before any field is read, so calling Equals with null
            // does not throw.
            if (other == null)
                return false;
            // Compares all 27 fields with the string == operator, which compares contents and
            // treats two nulls as equal, so a null field matches only another null. The && chain
            // stops at the first differing field, and Gallery is split out as the final return.
            if (this.Alias == other.Alias && this.BonusAbilityLottery == other.BonusAbilityLottery && this.Character == other.Character && this.Drama == other.Drama && this.Dungeon == other.Dungeon && this.EnemyDropItem == other.EnemyDropItem && this.Enemy == other.Enemy && this.Expedition == other.Expedition && this.FixedFloor == other.FixedFloor && this.FloorEnemy == other.FloorEnemy && this.FloorItem == other.FloorItem && this.Floor == other.Floor && this.FloorSetting == other.FloorSetting && this.FloorTrap == other.FloorTrap && this.GameSetting == other.GameSetting && this.Gift == other.Gift && this.Help == other.Help && this.ItemGuide == other.ItemGuide && this.Item == other.Item && this.Language == other.Language && this.PlayerExp == other.PlayerExp && this.Product == other.Product && this.Shop == other.Shop && this.TermDefinition == other.TermDefinition && this.Tips == other.Tips && this.Trap == other.Trap)
                return this.Gallery == other.Gallery;
            else
                return false;
        }

        /// <summary>
        /// Each get builds a new instance, so a caller can change the result without affecting
        /// later calls. Two results are different references but compare equal under Equals and
        /// share a hash.
        /// </summary>
        public static MasterVersion Latest
        {
            get
            {
                // One local string is assigned to every field, so all 27 fields of the result hold
                // the same value and none is left null.
                string str = "";
                // The parameterless call first yields an all-null instance; the initializer then
                // overwrites each of the 27 fields.
                return new MasterVersion()
                {
                    Alias = str,
                    BonusAbilityLottery = str,
                    Character = str,
                    Drama = str,
                    Dungeon = str,
                    EnemyDropItem = str,
                    Enemy = str,
                    Expedition = str,
                    FixedFloor = str,
                    FloorEnemy = str,
                    FloorItem = str,
                    Floor = str,
                    FloorSetting = str,
                    FloorTrap = str,
                    GameSetting = str,
                    Gift = str,
                    Help = str,
                    ItemGuide = str,
                    Item = str,
                    Language = str,
                    PlayerExp = str,
                    Product = str,
                    Shop = str,
                    TermDefinition = str,
                    Tips = str,
                    Trap = str,
                    Gallery = str
                };
            }
        }
    }
}
