/*
 * Records the tutorial tips the player has seen per dungeon and answers unread queries by scanning
 * the saved ReadTips collection, saving after each change.
 */
using System.Linq;
using GeneratedCommon.Repository;
using WelneLio.Inventories;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    public class ReadTipsModel : ChildModelBase
    {
        /// <summary>
        /// チュートリアルを見たら記録
        /// </summary>
        public void SetTipsAsRead(int dungeonId, int tipsId)
        {
            var id = 0;
            // New ids are one above the current maximum, or 0 when nothing is stored: with ids 0,
            // 1 and 4, the next is 5.
            if (Parent.Repository.ReadTips.Items.Any())
            {
                id = Parent.Repository.ReadTips.Items.Max(x => x.Id) + 1;
            }
            var readTips = new ReadTips(id, dungeonId, tipsId);
            // There is no duplicate check, so reading the same tip twice adds two records. IsRead
            // is unaffected because any match returns true.
            var diff = new SyncDifferenceItem("ReadTips", InventoryItemChangedArg.Add(readTips));
            Parent.Repository.ChangeImmediate(diff);
            Parent.SaveAll();
        }

        private bool IsRead(int dungeonId, int tipsId)
        {
            foreach (var readTips in Parent.Repository.ReadTips.Items)
            {
                if (readTips.DungeonId == dungeonId && readTips.TipsId == tipsId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// チュートリアルが未読か
        /// </summary>
        public bool IsUnread(int dungeonId, int tipsId)
        {
            return !IsRead(dungeonId, tipsId);
        }

        /// <summary>
        /// 既読チュートリアルの記録をクリア
        /// </summary>
        public void ClearReadTips()
        {
            // Applied immediately to the repository, then saved.
            var diff = new SyncDifferenceItem("ReadTips", InventoryItemChangedArg.Reset<ReadTips>(null));
            Parent.Repository.ChangeImmediate(diff);
            Parent.SaveAll();
        }
    }
}
