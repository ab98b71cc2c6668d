/*
 * Renders one dungeon as a button in the selection list. The label is the dungeon name, a
 * background sprite is picked by dungeon type, a new icon is shown or hidden, and a row of toggles
 * displays the achievement fraction. As in the other views, OnStart refreshes every value when the
 * data context changes, single values when a property change is raised, and all values once at
 * start if a model is already attached.
 */
using System;
using System.Collections.Generic;
using WelneLio;
using WelneLio.Common;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(DungeonSelectionContentModel))]
    public class DungeonSelectionContent : CommonButton
    {
        [SerializeField] Image _backgroundImage;
        /// <summary>
        /// Indexed by dungeon type: 0 for normal, 1 for time attack and 2 for puzzle. It needs at
        /// least three sprites for every type to resolve.
        /// </summary>
        [SerializeField] List<Sprite> _backgroundSprites;
        [SerializeField] Image _newIconImage;
        /// <summary>
        /// SetAchievement indexes these from zero up to the fraction's Bottom value, so there must
        /// be at least that many toggles.
        /// </summary>
        [SerializeField] Toggle[] _clearedIconToggles;

        public DungeonSelectionContentModel ViewModel => (DungeonSelectionContentModel) DataContext;

        void OnStart()
        {
            // Model->View
            this.DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
                SetAchievement(ViewModel?.Achievement);
                SetIsNew(ViewModel?.IsNew ?? false);
                SetDungeonType(ViewModel?.DungeonType ?? DungeonType.Normal);
            });
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // Master, id and name changes are accepted but ignored; the button label is
                    // set only by SetBindingThis when a whole data context is bound.
                    case nameof(ViewModel.Master):
                        break;

                    case nameof(ViewModel.DungeonMasterId):
                        break;

                    case nameof(ViewModel.DungeonName):
                        break;

                    case nameof(ViewModel.Achievement):
                        SetAchievement(ViewModel?.Achievement);
                        break;

                    case nameof(ViewModel.IsNew):
                        SetIsNew(ViewModel?.IsNew ?? false);
                        break;

                    case nameof(ViewModel.DungeonType):
                        SetDungeonType(ViewModel?.DungeonType ?? DungeonType.Normal);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetAchievement(ViewModel?.Achievement);
                SetIsNew(ViewModel?.IsNew ?? false);
                SetDungeonType(ViewModel?.DungeonType ?? DungeonType.Normal);
            }
        }

        Sprite NormalDungeonBackground => _backgroundSprites[0];
        Sprite TimeAttackDungeonBackground => _backgroundSprites[1];
        Sprite PuzzleDungeonBackground => _backgroundSprites[2];
        

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        void SetBindingThis(DungeonSelectionContentModel value)
        {
            this.Label = value.DungeonName;
        }

        void SetIsNew(bool value)
        {
            _newIconImage.gameObject.SetActive(value);
        }

        void SetDungeonType(DungeonType value)
        {
            // Boss rush and any value not listed share the normal background through the default
            // label. The image is switched on afterwards in every case.
            switch (value)
            {
                default:
                case DungeonType.Normal:
                case DungeonType.BossRush:
                    _backgroundImage.sprite = NormalDungeonBackground;
                    break;
                case DungeonType.TimeAttack:
                    _backgroundImage.sprite = TimeAttackDungeonBackground;
                    break;
                case DungeonType.Puzzle:
                    _backgroundImage.sprite = PuzzleDungeonBackground;
                    break;
            }

            _backgroundImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Turns on the first Top toggles and turns off the rest up to Bottom, activating all
        /// Bottom of them. For example, Top 2 and Bottom 3 gives on, on, off. Toggles at index
        /// Bottom and beyond are left untouched. A null fraction, which the model gives when built
        /// for ranking, returns early and leaves every toggle as it was.
        /// </summary>
        void SetAchievement(Fraction<int> value)
        {
            if (value == null) return;
            for (var i = 0; i < value.Bottom; i++)
            {
                _clearedIconToggles[i].isOn = i < value.Top;
                _clearedIconToggles[i].gameObject.SetActive(true);
            }
        }
    }
}
