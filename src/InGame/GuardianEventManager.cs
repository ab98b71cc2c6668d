/*
 * Tracks guardian events for one floor. Update finds the event due on the current floor turn and
 * remembers it, and TakeOccurred hands that event out once. Reset drops a pending event when the
 * floor changes.
 */
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 守護者の出現の管理。フロアの経過ターンが GuardianEvent.OccurrenceTurn に達したときに、その出来事を返します
	/// （ActUpdater が Message を出し、MainSystem が TakeOccurred で受け取って GuardianEnemyMasterId の敵を出します）。
	/// </summary>
	public class GuardianEventManager
	{
		private readonly GuardianEvent[] _guardianEvents;
		private GuardianEvent _occurredEvent;

		public GuardianEventManager(GuardianEvent[] guardianEvents)
		{
			_guardianEvents = guardianEvents ?? new GuardianEvent[0];
		}

		/// <summary>このフロアの経過ターンで起こる出来事。なければ null。</summary>
		public GuardianEvent Update(int floorTurn)
		{
			// Turns must match exactly, so an event fires only on its OccurrenceTurn. The first
			// match in array order wins and replaces any event not yet taken.
			for (var i = 0; i < _guardianEvents.Length; i++)
			{
				var guardianEvent = _guardianEvents[i];
				if (guardianEvent != null && guardianEvent.OccurrenceTurn == floorTurn)
				{
					_occurredEvent = guardianEvent;
					return guardianEvent;
				}
			}
			return null;
		}

		/// <summary>Update で起きた、まだ受け取られていない出来事を受け取ります。なければ null。</summary>
		public GuardianEvent TakeOccurred()
		{
			var guardianEvent = _occurredEvent;
			_occurredEvent = null;
			return guardianEvent;
		}

		/// <summary>フロアが変わったら、受け取られていない出来事を捨てます。</summary>
		public void Reset()
		{
			_occurredEvent = null;
		}
	}
}
