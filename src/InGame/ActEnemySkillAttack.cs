/*
 * Enemy act that uses the enemy's skill on a target. It turns toward the target, shows the
 * optional invoke message, plays a motion chosen by the skill motion type, and finally applies the
 * skill. When a target tile was given at construction, the act becomes invalid once the target has
 * moved off that tile.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class ActEnemySkillAttack : ActEnemyBase
    {
        private CharacterBase _target;
        /// <summary>
        /// This is the tile the target stood on when the act was built. A null value disables the
        /// position check in both IsInvalid and Run.
        /// </summary>
        private Loc? _targetLoc;

        public ActEnemySkillAttack(Enemy enemy, CharacterBase target, Loc? targetLoc)
            : base(enemy)
        {
            Assert.IsNotNull(enemy);
            Assert.IsNotNull(target);

            _target = target;
            _targetLoc = targetLoc;
        }

        public override bool IsInvalid()
        {
            if (_targetLoc.HasValue)
            {
                return _targetLoc.Value != _target.Loc;
            }

            return false;
        }

        /// <summary>
        /// Drives a nested act frame by frame, calling UpdateAct and yielding once per frame until
        /// the act reports finished.
        /// </summary>
        private IEnumerator RunAct(Act act, MainSystem sys)
        {
            while (!act.IsFinished)
            {
                act.UpdateAct(sys);
                yield return null;
            }
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            if (_targetLoc.HasValue)
            {
                Assert.IsTrue(_targetLoc.Value == _target.Loc);
            }

            Actor.TurnAround(_target);

            var skillInvokeMessage = Enemy.SkillInvokeMessage;
            if (!string.IsNullOrEmpty(skillInvokeMessage))
            {
                // The invoke message is used as a format string, with the enemy name as its only
                // argument.
                sys.Message(string.Format(skillInvokeMessage, Enemy.Name));
            }

            if (Enemy.SkillMotionType == SkillMotionType.Ability)
            {
                // The sound is picked by image id. Ids without a case play no sound, but the skill
                // motion still runs.
                switch (this.Enemy.ImageId)
                    {
                        case 0x00000002:
                        case 0x00000023:
                            sys.Play(SoundEffects.EnemySuccubusSkill);
                            break;
                        case 0x00000003:
                        case 0x0000001f:
                            sys.Play(SoundEffects.EnemyFairySkill);
                            break;
                        case 0x0000002f:
                        case 0x00000030:
                            sys.Play(SoundEffects.EnemyHealSkill);
                            break;
                    }
                    yield return Actor.ActionSkill(Actor.Dir);
            }
            else if (Enemy.SkillMotionType == SkillMotionType.Steal)
            {
                // Only skill ids 4401 and 4402 play the steal sound, but every steal-motion skill
                // runs the pretend-attack act.
                if ((int)this.Enemy.Skill.SkillId == 4401 || (int)this.Enemy.Skill.SkillId == 4402)
                {
                    sys.Play(SoundEffects.EnemySteal);
                }
                yield return RunAct(new ActEnemyAttackPretense(Enemy, _target), sys);
            }
            else if (Enemy.SkillMotionType == SkillMotionType.Stay)
            {
                // Do nothing
            }

            // The skill is applied for every motion type, including Stay and any type not listed
            // above.
            yield return Enemy.Skill.Apply(Enemy, _target, sys);
        }
    }
}
