/*
 * Row view for one gallery reward: a toggle shows whether it is achieved, one text shows the
 * required count through a format term, and another shows the reward name. Values are copied from
 * the model when the view starts with a model or when the data context changes. There is no
 * property-change subscription, matching a model that has no change notification.
 */
using System;
using System.Reactive;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(PlayRecordGalleryRewardContentModel))]
    class PlayRecordGalleryRewardContent : CommonView, IDataContextType
    {
        [SerializeField]
        Toggle _achievementToggle;
        [SerializeField]
        Text _achievementCountText;
        [SerializeField]
        Text _achievementRewardText;

        Type IDataContextType.DataContextType => typeof(PlayRecordGalleryRewardContentModel);

        public PlayRecordGalleryRewardContentModel ViewModel => (PlayRecordGalleryRewardContentModel)DataContext;

        /// <summary>
        /// A null model is skipped, so the row keeps whatever it showed before.
        /// </summary>
        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                SetIsAchieved(ViewModel == null ? default : ViewModel.IsAchieved);
                SetRequiredCount(ViewModel == null ? default : ViewModel.RequiredCount);
                SetRewardName(ViewModel == null ? default : ViewModel.RewardName);
            });

            if (ViewModel != null)
            {
                SetIsAchieved(ViewModel == null ? default : ViewModel.IsAchieved);
                SetRequiredCount(ViewModel == null ? default : ViewModel.RequiredCount);
                SetRewardName(ViewModel == null ? default : ViewModel.RewardName);
            }
        }

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();
		}

        /// <summary>
        /// Setting isOn on a Unity Toggle raises its onValueChanged event when the value changes,
        /// so listeners on the toggle also see this update.
        /// </summary>
        void SetIsAchieved(Boolean value)
        {
            _achievementToggle.isOn = value;
        }

        /// <summary>
        /// The count is inserted into AchievementCountFormat as argument 0.
        /// </summary>
        void SetRequiredCount(Int32 value)
        {
            _achievementCountText.text = string.Format(TermDefinition.PlayRecordGalleryRewardContent.AchievementCountFormat, value);
        }

        void SetRewardName(String value)
        {
            _achievementRewardText.text = value;
        }
    }
}
