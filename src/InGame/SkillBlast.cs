/*
 * The player's area blast. Use picks Fixed blast damage when Value1 is 0 and Percentage otherwise.
 * BlastExecute collects the enemies around the sender and splits them by strategy type. Those with
 * StrategyType.Base are first brought down to 1 HP directly, then both groups are handed to
 * ProcBlast.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame {
///<summary>
///バズーカ。
///</summary>
public class SkillBlast : SkillBase {

    public SkillBlast(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner) { }

    override public IEnumerator Use(CharacterBase sender, MainSystem sys) {
        // 周囲8+中心１マスに影響を契約
        BlastDamage blastDamage = new BlastDamage(Value1 == 0 ? BlastDamageType.Fixed : BlastDamageType.Percentage);
        yield return BlastExecute(sender, Owner, blastDamage, sys);
    }

    public static IEnumerator BlastExecute(CharacterBase sender, SkillOwner owner, BlastDamage blastDamage, MainSystem sys) {
        //バズーカはプレーヤーしか使えないと思う・・・
        Assert.IsTrue(sender is Player);

        // Item1 holds the enemies whose StrategyType is Base, treated as secondary blasts; Item2
        // holds the rest, treated as involved.
        var part = sys.CollectNeighborEnemies(sender.Loc).Partition(e => e.StrategyType == StrategyType.Base);
        var secondaryBlastEnemies = part.Item1;
        var involvedEnemies = part.Item2;

        foreach (var enemy in secondaryBlastEnemies) {
            // Leaves each such enemy at 1 HP: Hp 10 gives damage 9, and Hp 1 gives 0.
            int damage = enemy.Hp == 1 ? 0 : enemy.Hp - 1;
            enemy.DamageHp(damage, owner.ToDamageCause(), sys.Random);
        }

        var blast = new ProcBlast(Stubs.Nop);
        yield return blast.Execute(sender.Loc, involvedEnemies, secondaryBlastEnemies, owner.ToDamageCause(), blastDamage, sys);
    }
}

} /* namespace InGame */
