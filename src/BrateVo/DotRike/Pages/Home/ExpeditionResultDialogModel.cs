/*
 * Holds the reward item and result type for the result dialog. Both are set once in the
 * constructor and never raise change notices.
 */
using WelneLio.ComponentModel;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.Inventories;

namespace BrateVo.DotRike.Pages.Home
{
    public class ExpeditionResultDialogModel : GeneratedCommon.Data.BindableBase
    {
        public ExpeditionResultDialogModel(Item rewardItem, ResultType resultType)
        {
            RewardItem = rewardItem;
            ResultType = resultType;
        }

        public Item RewardItem { get; private set; }

        public ResultType ResultType { get; private set; }
    }
}
