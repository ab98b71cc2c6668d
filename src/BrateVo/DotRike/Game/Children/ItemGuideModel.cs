/*
 * Collects the item guide entries that apply to one item master. An entry qualifies if it is valid
 * and its condition matches the item's category or lists the item's id. Category matches are
 * placed in front and id matches behind, so category guides come before id-specific ones in the
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game.Children
{
    public class ItemGuideModel : ChildModelBase
    {
        MasterRepository Masters
        {
            get { return Parent.Masters; }
        }

        ReadDramaModel ReadDrama
        {
            get { return Parent.ReadDramaModel; }
        }


        public ItemGuideMaster GetItemGuideMaster(int masterId)
        {
            return Masters.GetItemGuide(masterId);
        }


        public ItemGuideMaster[] MatchAll(ItemMaster itemMaster)
        {
            // The list is created only once a valid entry with a condition is found. Otherwise the
            // method falls through to an empty array.
            LinkedList<ItemGuideMaster> resultCandidate = null;
            
            foreach (ItemGuideMaster itemGuideMaster in Masters.ItemGuides)
            {
                if (itemGuideMaster.IsValid == false)
                {
                    continue;
                }

                ItemGuideCondition condition = itemGuideMaster.Condition;
                if (condition == null)
                {
                    continue;
                }

                if (resultCandidate == null)
                {
                    resultCandidate = new LinkedList<ItemGuideMaster>();
                }
                
                switch (condition.Discriminator)
                {
                    case ItemGuideConditionType.ItemCategory:
                        // The continue here moves on to the next guide entry in the foreach, since
                        // switch does not capture it.
                        if (((ItemGuideConditionCategory)condition).ItemCategory != itemMaster.Type)
                        {
                            continue;
                        }

                        // AddFirst reverses the order among category matches. For masters A
                        // (category), B (id) and C (category), the result is [C, A, B].
                        resultCandidate.AddFirst(itemGuideMaster);
                        continue;

                    case ItemGuideConditionType.ItemMasterId:
                        var conditionMasterId = (ItemGuideConditionMasterId)condition;
                        if (conditionMasterId.ItemMasterIds != null &&
                            conditionMasterId.ItemMasterIds.Contains(itemMaster.Id))
                        {
                            // AddLast keeps id matches in master order. A null ItemMasterIds never
                            // matches.
                            resultCandidate.AddLast(itemGuideMaster);
                        }

                        // Condition types not handled here add nothing.
                        break;
                }
            }

            if (resultCandidate != null)
            {
                return resultCandidate.ToArray();
            }

            return Enumerable.Empty<ItemGuideMaster>().ToArray();
        }
    }
}
