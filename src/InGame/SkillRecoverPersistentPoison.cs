/*
 * Removes PersistentPoison from the sender (Use) or the target (Hit), and posts the recovery
 * message only when a status was actually removed.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class SkillRecoverPersistentPoison : SkillBase
    {
        public SkillRecoverPersistentPoison(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // RemoveStatus reports whether anything changed, so using this on a character without
            // the poison does nothing visible.
            var dirty = sender.RemoveStatus(StatusType.PersistentPoison);
            if (dirty)
            {
                sys.Msg.RecoverStatus(StatusType.PersistentPoison);
            }
            yield break;
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Use(target, sys);
        }
    }
}
