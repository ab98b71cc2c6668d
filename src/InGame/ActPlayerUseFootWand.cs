/*
 * Zaps a wand lying at the player's feet, hiding it on the floor during the swing and showing it
 * again once the wave animation has finished.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class ActPlayerUseFootWand : ActPlayerUseWandBase
    {
        FieldItemContentModel _fieldItem;

        public ActPlayerUseFootWand(Player player, FieldItemContentModel fieldItem, FindFrontResult findResult)
            : base(player, fieldItem.Item, findResult)
        {
            _fieldItem = fieldItem;
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            // Visibility is remembered so the callback only shows a wand that was visible before;
            // a hidden one stays hidden.
            var visible = _fieldItem.Visible;
            if (visible)
            {
                _fieldItem.Visible = false;
            }

            System.Action onWaveAnimationFinished = () =>
            {
                if (visible)
                {
                    _fieldItem.Visible = true;
                }
            };

            yield return UseWandInternal(onWaveAnimationFinished, sys);
        }

        public override PlayerActRecord ToPlayerActRecord() => new PlayerActRecord(PlayerActType.UseFootItem, Player.Dir);
    }
}
