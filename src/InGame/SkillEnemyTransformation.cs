/*
 * Transforms the hit character through Proc.TryTransformEnemy, with Value1 choosing the
 * transformation mode.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    // 敵変化
    public class SkillEnemyTransformation : SkillBase
    {
        public SkillEnemyTransformation(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            // Only Value1 == 0 selects Dungeon; any other value, such as 1 or -1, selects
            // FloorPopupOnly.
            var transformationType = Value1 == 0
                ? EnemyTransformationType.Dungeon
                : EnemyTransformationType.FloorPopupOnly;

            yield return Proc.TryTransformEnemy(target, transformationType, sys);
        }
    }
}
