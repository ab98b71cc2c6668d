/*
 * Runs the opening scene by handing control to DungeonOpeningEvent with the cancellation token,
 * and reports OpeningFinished through ResultType.
 */
using System.Collections;
using System.Threading;

namespace InGame
{
	/// <summary>
	/// オープニングの場面（フロア -200）：妖精たちが歩いてきてドラマ 20、21 を再生します（DungeonOpeningEvent）。
	/// 飛ばすこともできます。終わると ActUpdater は ResultType を返します。
	/// </summary>
	public class ActPlayerOpening : ActPlayerBase
	{
		private readonly CancellationToken _ct;

		public ActPlayerOpening(Player player, CancellationToken ct)
			: base(player)
		{
			_ct = ct;
		}

		public ActUpdateResultType ResultType
		{
			get { return ActUpdateResultType.OpeningFinished; }
		}

		/// <summary>
		/// Not saved for interruption, the same as the expedition scene act.
		/// </summary>
		public override bool ShouldSaveInterruptionData
		{
			get { return false; }
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			var openingEvent = new DungeonOpeningEvent(Player, _ct);
			yield return openingEvent.RunEventAsync(sys);
		}
	}
}
