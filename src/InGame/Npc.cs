/*
 * Defines a non-player character as an Enemy with a fixed name, HP taken from the master as both
 * current and maximum, the Npc strategy and no facing direction. It reports zero experience, acts
 * exactly once per turn and answers yes for every ability.
 */
using BrateVo.DotRike;

namespace InGame
{
    /// NPC
    public class Npc : Enemy
    {
        private string _name;

        /// コンストラクター
        public Npc(string name, Loc loc, SSCharacter ssCharacter, EnemyMaster enemyMaster,
            EnemyAnimationParams animParams, GameSettingMasterDungeon settingMaster)
            : base(new HpData(enemyMaster.Hp, enemyMaster.Hp), StrategyType.Npc, loc, Dir.None, null, false, 0, 0, default(Loc?), ssCharacter, animParams, enemyMaster, settingMaster)
        {
            _name = name;
        }

        public override string Name { get { return _name; } }

        /// テキスト用の経験値
        public override int Exp
        {
            get { return 0; }
            // Setting experience always fails an assertion, and the getter keeps returning 0.
            protected set { Assert.Fail("NPC の経験値は上書きできません"); }
        }

        /// 未サポート
        public override bool IsQuad { get { return false; } }

        /// 常に１回行動する。
        public override void OnTurnStart()
        {
            ActCount = 1;
        }

        /// 「～する能力を持っているかどうか」。NPC は強制的に全部ついているようにする。
        public override bool HasAbility(AbilityType abilityType)
        {
            return true;
        }
    }
}
