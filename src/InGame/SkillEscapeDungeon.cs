/*
 * Exit skill for the Player. Use records that an escape happened and which kind Value1 asks for,
 * then plays the exit sound and effect. The IsEscape and EscapeType overrides expose those fields,
 * so they read as set only after Use has run on this instance.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    // 迷宮脱出
    public class SkillEscapeDungeon : SkillBase
    {
        /// <summary>
        /// Set to true by Use; nothing in this class sets it back to false.
        /// </summary>
        private bool _isEscape;
        /// <summary>
        /// Holds the exit kind chosen from Value1 in Use.
        /// </summary>
        private SkillEscapeDungeonType _escapeType;

        public SkillEscapeDungeon(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override bool IsEscape { get { return _isEscape; } }
        public override SkillEscapeDungeonType EscapeType { get { return _escapeType; } }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // Use expects the sender to be the Player.
            Assert.IsTrue(sender is Player);

            _isEscape = true;
            // Value1 0, 1 and 2 map to EscapeDungeon, BackVillage and Explode. Any other value
            // leaves _escapeType as it was while _isEscape still becomes true.
            switch (Value1)
            {
                case 0:
                    _escapeType = SkillEscapeDungeonType.EscapeDungeon;
                    break;
                case 1:
                    _escapeType = SkillEscapeDungeonType.BackVillage;
                    break;
                case 2:
                    _escapeType = SkillEscapeDungeonType.Explode;
                    break;
            }

            sys.Play(SoundEffects.PlayerDungeonExit);
            // The exit effect is yielded, so the caller continues only after it finishes.
            yield return sender.EffectExit(sys);
        }
    }
}
