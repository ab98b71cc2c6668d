/*
 * Base for player acts. It wraps each subclass's Run with the shared follow-up step, plays a
 * level-up sequence when the level rose, and notifies the main system when the act ends. It also
 * offers helpers for picking up a field item and for announcing that an item has been identified.
 * Every player act saves interruption data unless a subclass overrides this.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using static BrateVo.DotRike.TermDefinition;
using UnityEngine;

namespace InGame
{
    public abstract class ActPlayerBase : Act
    {
        protected ActPlayerBase(Player player)
            : base(player)
        {
            Assert.IsNotNull(player);
            Player = player;
        }

        protected Player Player
        {
            get;
            private set;
        }

        public override bool ShouldSaveInterruptionData
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The order matters: the level is sampled before Run and compared after RunAdditional, so
        /// a gain in either step triggers the level-up display. Several levels gained at once still
        /// give a single display showing the final level.
        /// </summary>
        protected override IEnumerator StartRun(MainSystem sys)
        {
            var oldLevel = Player.LevelValue;

            yield return Run(sys);

            yield return RunAdditional(sys);

            var level = Player.LevelValue;
            // レベルアップした
            if (oldLevel < level)
            {
                yield return new WaitForSeconds(0.5f);

                sys.Message(string.Format(DungeonPage.LevelUpMessageFormat, Player.Name, level));
                sys.Play(SoundEffects.PlayerLevelUp);
                yield return Player.ActionLevelUp();

                yield return sys.PlayHelpIf(5018);
            }

            // This flag is set last, after any level-up display has completed.
            _runFinished = true;
        }

        public override void OnFinished(MainSystem sys)
        {
            base.OnFinished(sys);

            sys.OnPlayerActFinished();
        }

        protected void TakeFieldItem(FieldItemContentModel fieldItem, MainSystem sys)
        {
            var item = fieldItem.Item;

            // AddPlayerItem reports whether the item was taken. Only then is the item removed from
            // the floor; otherwise it stays where it is and the full-bag message is shown.
            var take = sys.AddPlayerItem(item);
            if (take)
            {
                sys.Msg.PickUpItem(item);
                sys.Play(item.IsGold ? SoundEffects.PlayerPickUpGold : SoundEffects.PlayerPickUpItem);
                sys.RemoveFieldItem(fieldItem);
            }
            else
            {
                sys.Message(string.Format(DungeonPage.BaggageIsFull, MessageManager.MessageItemName(item)));
            }
        }

        protected bool RevealUnidentifiedItem(DungeonItem item, ItemIdentificationState itemIdentificationState, string itemOldTrueName, MainSystem sys)
        {
            Assert.IsTrue(item.IsUnidentified);

            // This is captured before identification: an accessory already at the Equip
            // identification state counts as previously identified and produces no message.
            var isPrevIdentified = item.IsAccessory && (item.IdentificationState == ItemIdentificationState.Equip);
            var itemName = item.DisplayName;
            // A state other than ReadScroll or Equip identifies nothing here, but it can still log
            // a message below.
            if (itemIdentificationState == ItemIdentificationState.ReadScroll)
            {
                Player.IdentifyItemDirectly(item);
            }
            else if (itemIdentificationState == ItemIdentificationState.Equip)
            {
                Player.IdentifyItemIndirectly(item);
            }

            if (!isPrevIdentified)
            {
                // A null old true name logs the message using the item itself; otherwise the
                // supplied old name is shown.
                if (itemOldTrueName == null)
                {
                    sys.Msg.IdentifyItem(itemName, item);
                }
                else
                {
                    sys.Msg.IdentifyItem(itemName, itemOldTrueName);
                }

                // The return value tells the caller whether a message was logged.
                return true;
            }

            return false;
        }
    }
}
