/*
 * Lets a hit enemy split a copy of itself onto a random free neighbouring cell. Before placing the
 * copy, it checks in order that the target does not resist through MonsterReproductionInvalidity,
 * that the floor can still take more enemies, that the target is an Enemy, and that it is neither
 * a boss nor Quad. The first failing check ends the skill, and only the resist case shows a popup.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    // 敵増殖
    public class SkillEnemyDivision : SkillBase
    {
        public SkillEnemyDivision(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            if (target.Guard(AbilityType.MonsterReproductionInvalidity, sys.Random))
            {
                yield return EffectPopupResist(target, sys, true);
                yield break;
            }

            // A remaining count of zero or less means the floor is full, so nothing is created.
            var divisionMinRemain = sys.GetPlaceableEnemyRemainCount();
            if (divisionMinRemain <= 0)
            {
                yield break; // これ以上増殖できない
            }

            var enemy = target as Enemy;
            if (enemy == null)
            {
                yield break;
            }

            if (enemy.IsBoss || enemy.IsQuad)
            {
                yield break;
            }

            // Neighbours are shuffled with the game's Random so the copy's cell is random. If no
            // neighbour can take a character, the loop ends with no copy and no message.
            var locs = target.Loc.Neighbors().InplaceShuffle(sys.Random);
            foreach (var dst in locs)
            {
                if (sys.CanPlaceCharacter(dst, true))
                {
                    // The copy keeps the original enemy's Id, and the break after it limits each
                    // hit to at most one copy.
                    yield return sys.DivideEnemy(enemy, enemy.Id, dst, true);
                    break;
                }
            }
        }
    }
}
