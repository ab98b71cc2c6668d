/*
 * Read-only snapshot of a gallery reward for display: the required count and gift name are copied
 * from the reward at construction, together with the achieved flag that the caller supplies.
 */
using System;
using GeneratedCommon.Data;
using WelneLio.ComponentModel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages
{
    public class PlayRecordGalleryRewardContentModel
    {
        public PlayRecordGalleryRewardContentModel(GalleryReward reward, Boolean isAchieved)
        {
            IsAchieved = isAchieved;
            RequiredCount = reward.Count;
            RewardName = reward.GiftMaster.Name;
        }

        public Boolean IsAchieved { get; private set; }

        public Int32 RequiredCount { get; private set; }

        public String RewardName { get; private set; }
    }
}
