/*
 * Records which dramas the player has seen and answers unread queries by scanning the saved
 * ReadDramas collection. Each change is applied to the repository at once and then saved through
 * Parent.SaveAll.
 */
using GeneratedCommon.Repository;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    /// <summary>
    /// 既読ドラマ
    /// </summary>
    public class ReadDramaModel : ChildModelBase
    {
        private MasterRepository Masters
        {
            get { return Parent.Masters; }
        }

        /// <summary>
        /// ドラマ再生後に記録
        /// </summary>
        public void SetDramaAsRead(DramaCategory category, int dramaId, int characterMasterId)
        {
            var readDrama = CreateReadDrama(category, dramaId, characterMasterId);
            // A drama already recorded under the same packed id is skipped, so repeated calls
            // neither add a duplicate nor save again.
            if (Parent.Repository.ReadDramas.GetItem(readDrama.Id.ToIdentity()) != null) return;
            var diff = new SyncDifferenceItem("ReadDramas", InventoryItemChangedArg.Add(readDrama));
            Parent.Repository.ChangeImmediate(diff);
            Parent.SaveAll();
        }

        private ReadDrama CreateReadDrama(DramaCategory category, int dramaId, int characterMasterId)
        {
            return new ReadDrama(CalcId(category, dramaId, characterMasterId), category, dramaId, characterMasterId);
        }

        private bool IsRead(DramaCategory category, int dramaId, int? characterMasterId)
        {
            // Matching uses the category and drama id fields, not the packed id. With a null
            // characterMasterId, a record for any character counts as read.
            foreach (var readDrama in Parent.Repository.ReadDramas.Items)
            {
                if (readDrama.Category == category && readDrama.DramaId == dramaId)
                {
                    if (characterMasterId != null)
                    {
                        if (readDrama.CharacterMasterId == characterMasterId)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// ドラマが未読か
        /// </summary>
        public bool IsUnread(DramaCategory category, int dramaId, int? characterMasterId)
        {
            return !IsRead(category, dramaId, characterMasterId);
        }

        /// <summary>
        /// 既読ドラマの記録をクリア
        /// </summary>
        public void ClearReadDramas()
        {
            // Same apply-then-save order as recording a drama.
            var diff = new SyncDifferenceItem("ReadDramas", InventoryItemChangedArg.Reset<ReadDrama>(null));
            Parent.Repository.ChangeImmediate(diff);
            Parent.SaveAll();
        }

        private int CalcId(DramaCategory category, int dramaId, int characterMasterId)
        {
            // Packs three values into one int: category in bits 0-7, dramaId in bits 8-27 and
            // characterMasterId from bit 28 up. Example: category 2, drama 5, character 3 gives
            // 805306368 | 1280 | 2 = 805307650. Ids stay distinct only while category is below
            // 256, dramaId below 2^20 and characterMasterId below 16.
            return (characterMasterId << 28) | (dramaId << 8) | (int)category;
        }
    }
}
