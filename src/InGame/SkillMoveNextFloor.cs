/*
 * Reports true for IsMoveNextFloorRequested. Use itself only plays the visuals: a damage reaction,
 * hiding the sender, and a one-second wait.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    public class SkillMoveNextFloor : SkillBase
    {
        public SkillMoveNextFloor(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override bool IsMoveNextFloorRequested
        {
            get { return true; }
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            yield return sender.ActionDamage(sender.Dir, false);
            sender.Visible = false;
            yield return new WaitForSeconds(1.0f);
        }
    }
}
