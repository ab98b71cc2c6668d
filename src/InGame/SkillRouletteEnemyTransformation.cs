/*
 * On hit, picks one enemy master id from the skill's Values using the system random source. It
 * then looks up that id's master record and asks Proc to transform the target into that enemy.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// 同種ルーレット
    /// </summary>
    public class SkillRouletteEnemyTransformation : SkillBase
    {
        public SkillRouletteEnemyTransformation(Skill skill, SkillOwner skillOwner) : base(skill,
            skillOwner)
        {
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            var selectedEnemyMasterId = Utils.ChooseWithCandidates(Values, sys.Random);

            // A null choice means no candidate came out of Values, and the hit then does nothing.
            if (selectedEnemyMasterId == null)
            {
                yield break;
            }

            var enemyMaster = sys.MasterGetter.FindEnemyMaster(selectedEnemyMasterId.Value);

            // An id with no master record is skipped without any transformation.
            if (enemyMaster != null)
            {
                yield return Proc.TryTransformEnemySpecifically(target, enemyMaster.Id, sys);
            }
        }
    }
}
