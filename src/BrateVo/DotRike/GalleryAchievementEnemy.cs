/*
 * Gallery achievement for one enemy, recording the enemy master id, a kill count and a crystal
 * drop count next to the inherited gallery entry id. It registers as a merged child of
 * GalleryAchievement with the Enemy discriminator and repeats gallery_master_id as column 0, so
 * its own accessors cover all four columns. Because it lists IRecordAccessor and
 * IRecordNumberAccessor again, calls made through those interfaces reach the implementations here,
 * not the base ones. The repository still comes from the base SetRepository.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 図鑑の敵情報
    /// </summary>
    public class GalleryAchievementEnemy : GalleryAchievement, IRecordAccessor, IRecordNumberAccessor
    {
        public override GalleryAchievementType Discriminator => GalleryAchievementType.Enemy;

        public int EnemyMasterId { get; set; }
        public int KilledCount { get; set; }
        public int CrystalDroppedCount { get; set; }

        /// <summary>
        /// The base receives 0 and GalleryMasterId is assigned right after, so the final value is
        /// the galleryMasterId argument. All arguments default to 0.
        /// </summary>
        public GalleryAchievementEnemy(int galleryMasterId = default(int), int enemyMasterId = default(int), int killedCount = default(int), int crystalDroppedCount = default(int))
            : base(default(int))
        {
            GalleryMasterId = galleryMasterId;
            EnemyMasterId = enemyMasterId;
            KilledCount = killedCount;
            CrystalDroppedCount = crystalDroppedCount;
        }

        static GalleryAchievementEnemy()
        {
            TypeRepository.Register(typeof(GalleryAchievementEnemy), new MergedChildTypeInfo(typeof(GalleryAchievementEnemy), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "gallery_master_id", 0, true), new RecordFieldInfo(typeof(int), "enemy_master_id", 1, true), new RecordFieldInfo(typeof(int), "killed_count", 2, true), new RecordFieldInfo(typeof(int), "crystal_dropped_count", 3, true) }, -1761866280, () => new GalleryAchievementEnemy(), (int)GalleryAchievementType.Enemy));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return GalleryMasterId;
                case 1: return EnemyMasterId;
                case 2: return KilledCount;
                case 3: return CrystalDroppedCount;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return GalleryMasterId;
                case 1: return EnemyMasterId;
                case 2: return KilledCount;
                case 3: return CrystalDroppedCount;
            }
            // Every column is an int, so GetNumber covers the same indices 0 to 3 as Get. Other
            // indices give default(Number).
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: GalleryMasterId = (int)value; break;
                case 1: EnemyMasterId = (int)value; break;
                case 2: KilledCount = (int)value; break;
                case 3: CrystalDroppedCount = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: GalleryMasterId = (int)value; break;
                case 1: EnemyMasterId = (int)value; break;
                case 2: KilledCount = (int)value; break;
                case 3: CrystalDroppedCount = (int)value; break;
            }
        }
        #endregion

        /// <summary>
        /// Looked up from EnemyMasterId on each access, through the repository the base class
        /// stores. It throws NullReferenceException before SetRepository has run.
        /// </summary>
        public EnemyMaster EnemyMaster => MasterRepository.GetEnemy(EnemyMasterId);
    }
}
