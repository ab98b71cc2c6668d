/*
 * Plays a remover effect at the sender's position, offset with Dot2Size(-2) on the Y axis, then a
 * damage reaction. For a Player it forcibly removes equipment and posts a message only if
 * something was actually removed. The effect object is disposed by the using block once its
 * animation is done.
 */
using System.Collections;
using BrateVo.DotRike;
using WelneLio.Audio;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRemoveEquipment : SkillBase
    {
        public SkillRemoveEquipment(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var offsetY = Utils.Dot2Size(-2);
            using (var effect = SSEffect.GetRemover(sender.ActualPosition + new Vector3(0, offsetY)))
            {
                effect.Play();

                sys.Play(SoundEffects.EffectBadness);
                yield return effect.WaitAnimation(16);
                yield return sender.ActionDamage(sender.Dir, false);
                var player = sender as Player;
                if (player != null)
                {
                    var dirty = player.RemoveEquipmentForce();
                    if (dirty)
                    {
                        sys.Message(TermDefinition.DungeonPage.SkillRemoveEquipment);
                    }
                }

                // Waits for the effect's animation to finish before the using block disposes it.
                yield return effect.WaitAnimation();
            }
        }
    }
}
