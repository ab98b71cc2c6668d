/*
 * Represents an item lottery table: a table-level probability, the list of item entries, a list of
 * bonus ability rank entries and an optional drama master id. Registration maps these to indices 0
 * to 3, and only the probability and the drama id are available through the number accessors.
 * SetRepository stores the MasterRepository and hands it on to the Items array.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// アイテム抽選テーブル
    /// </summary>
    public class ItemLotteryTable : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        /// <summary>
        /// Array arguments are stored as given, without copying, and may be null.
        /// </summary>
        public ItemLotteryTable(int probability = default, ItemLotteryItem[]? items = default, BonusAbilityRankLotteryItem[]? bonusAbilityRankLotteryItems = default, int? dramaMasterId = default)
        {
            Probability = probability;
            Items = items;
            BonusAbilityRankLotteryItems = bonusAbilityRankLotteryItems;
            DramaMasterId = dramaMasterId;
        }

        static ItemLotteryTable()
        {
            TypeRepository.Register(typeof(ItemLotteryTable), new ComplexTypeInfo(typeof(ItemLotteryTable), new[]
            {
                new RecordFieldInfo(typeof(int), "probability", 0, true),
                new RecordFieldInfo(typeof(ItemLotteryItem[]), "items", 1, false),
                new RecordFieldInfo(typeof(BonusAbilityRankLotteryItem[]), "bonus_ability_rank_lottery_items", 2, false),
                new RecordFieldInfo(typeof(int?), "drama_master_id", 3, true)
            }, 892418571, () => new ItemLotteryTable(), null));
        }

        /// <summary>
        /// Returns the arrays themselves, so a change to an element through the returned value also
        /// changes this table.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Probability;
                case 1: return Items;
                case 2: return BonusAbilityRankLotteryItems;
                case 3: return DramaMasterId;
                default: return null;
            }
        }

        /// <summary>
        /// The two arrays at indices 1 and 2 have no numeric form and read as the default Number;
        /// DramaMasterId goes through the Number conversion as a nullable int.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)Probability;
                case 3: return (Number)DramaMasterId;
                default: return default;
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: Probability = (int)value; break;
                case 1: Items = (ItemLotteryItem[])value; break;
                case 2: BonusAbilityRankLotteryItems = (BonusAbilityRankLotteryItem[])value; break;
                case 3: DramaMasterId = (int?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: Probability = (int)value; break;
                case 3: DramaMasterId = (int?)value; break;
            }
        }
        
        private MasterRepository? MasterRepository => _masters;
        
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // Only the item entries receive the repository; the bonus ability rank entries are not
            // passed it here.
            Items?.SetRepository(repository);
        }



        /// <summary>
        /// Table-level probability, stored at index 0 and kept separate from the Probability of
        /// each item entry.
        /// </summary>
        public int Probability { get; set; }
        
        /// <summary>
        /// 抽選で出現するアイテム一覧
        /// </summary>
        public ItemLotteryItem[]? Items { get; set; } = null;
        

        /// <summary>
        /// 抽選で出現するボーナスを持ったアイテムのランク一覧
        /// </summary>
        public BonusAbilityRankLotteryItem[]? BonusAbilityRankLotteryItems { get; set; } = null;
        
        
        /// <summary>
        /// 指定した場合はランクに応じて確率が変化
        /// </summary>
        public int? DramaMasterId { get; set; }

    }
}
