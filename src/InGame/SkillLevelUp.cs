/*
 * Raises a Player's level by a forced level-up from the exp table. Hit runs the same logic on the
 * target instead of the sender.
 */
using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class SkillLevelUp : SkillBase
    {
        public SkillLevelUp(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            if (sender is Player)
            {
                var playerExpTable = sys.MasterGetter.PlayerExpTable;
                var oldLv = sender.LevelValue;
                // At PlayerMaxLevel or above nothing changes and the not-working message is
                // logged; a non-player gets the same message.
                if (oldLv < playerExpTable.PlayerMaxLevel)
                {
                    ((Player)sender).ForceLevelUp(playerExpTable, sys.Random);
                    // Checks that ForceLevelUp actually raised the level.
                    Assert.IsTrue(oldLv < sender.LevelValue);
                }
                else
                {
                    yield return LogNotWorking(sys);
                }
            }
            else
            {
                yield return LogNotWorking(sys);
            }
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Use(target, sys);
        }
    }
}
