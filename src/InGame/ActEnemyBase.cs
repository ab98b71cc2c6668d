/*
 * Common base for enemy acts: it keeps the acting Enemy and, when an act finishes, charges that
 * enemy ConsumptionActCount actions, for example 0 for the pretense and 2 for the double move.
 */
namespace InGame
{
	/// <summary>敵の行動の基底。終わると行動回数を ConsumptionActCount だけ使います。</summary>
	public abstract class ActEnemyBase : Act
	{
		protected ActEnemyBase(Enemy enemy)
			: base(enemy)
		{
			Assert.IsNotNull(enemy);
			Enemy = enemy;
		}

		protected Enemy Enemy { get; private set; }

		public override bool ShouldSaveInterruptionData
		{
			get { return true; }
		}

		public override void OnFinished(MainSystem sys)
		{
			base.OnFinished(sys);

			Enemy.ConsumeActCount(ConsumptionActCount);
		}
	}
}
