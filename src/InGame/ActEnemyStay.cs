/*
 * Enemy act that does nothing unless a direction was given; in that case it turns the enemy to
 * that direction and replays its walk pose. The act is left out of interruption data.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class ActEnemyStay : ActEnemyBase
    {
        private Dir? _dir;

        public ActEnemyStay(Enemy enemy, Dir? dir = null)
            : base(enemy)
        {
            _dir = dir;
        }

        public override bool ShouldSaveInterruptionData
        {
            get
            {
                return false;
            }
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            if (_dir != null)
            {
                Enemy.UpdateDir(_dir.Value);
                Enemy.PlayWalk();
            }
            yield break;
        }
    }
}
