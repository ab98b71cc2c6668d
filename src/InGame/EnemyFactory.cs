/*
 * Builds Enemy instances either fresh from master data or restored from interruption data. Both
 * paths use the same sprite creation, strategy, animation frames and setting master. They differ
 * only in HP, position, facing and status.
 */
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>敵を作ります (マスターから、または中断データから)。</summary>
	public static class EnemyFactory
	{
		/// <summary>斬りつけが当たるフレーム (攻撃アニメーション 30 フレームのうち)。</summary>
		const int DefaultAttackHitStartFrameNo = 10;

		/// <summary>スキルの効果を出すフレーム。</summary>
		const int DefaultSkillHitStartFrameNo = 10;

		/// <summary>矢を放つフレーム (ActEnemyShootArrowAttack と同じ)。</summary>
		const int DefaultShootHitStartFrameNo = 10;

		public static Enemy Create(EnemyMaster enemyMaster, Loc loc, GameSettingMasterDungeon settingMaster)
		{
			Assert.IsNotNull(enemyMaster);
			var ssCharacter = SSCharacter.Create(CharacterType.Enemy, enemyMaster.ImageId);
			// A fresh enemy starts at full HP, facing Dir.S, with no status data.
			return new Enemy(
				new HpData(enemyMaster.Hp, enemyMaster.Hp),
				enemyMaster.StrategyId,
				loc,
				Dir.S,
				null,
				false,
				0,
				0,
				null,
				ssCharacter,
				CreateAnimationParams(enemyMaster),
				enemyMaster,
				settingMaster);
		}

		/// <summary>中断データの敵を戻します。</summary>
		public static Enemy Create(EnemyInterruptionData data, EnemyMaster enemyMaster, GameSettingMasterDungeon settingMaster)
		{
			Assert.IsNotNull(data);
			Assert.IsNotNull(enemyMaster);
			var ssCharacter = SSCharacter.Create(CharacterType.Enemy, enemyMaster.ImageId);
			// A restored enemy takes current and max HP, cell, facing and status from the saved
			// data, and the remaining literal arguments match the fresh case.
			return new Enemy(
				new HpData(data.Hp, data.MaxHp),
				enemyMaster.StrategyId,
				Loc.From(data.Loc),
				data.Dir,
				data.StatusData,
				false,
				0,
				0,
				null,
				ssCharacter,
				CreateAnimationParams(enemyMaster),
				enemyMaster,
				settingMaster);
		}

		static EnemyAnimationParams CreateAnimationParams(EnemyMaster enemyMaster)
		{
			// Every enemy gets the same frame numbers here: 10 for attack, skill and shoot.
			return new EnemyAnimationParams(DefaultAttackHitStartFrameNo, DefaultSkillHitStartFrameNo, DefaultShootHitStartFrameNo);
		}
	}
}
