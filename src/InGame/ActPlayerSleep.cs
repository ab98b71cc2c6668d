/*
 * Passes the player's turn when the player cannot act. The sleeping message appears only for
 * sleep-family statuses, and the act always waits one walk duration.
 */
using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
	/// <summary>眠っているなど動けないプレイヤーのターン：何もせずにターンを送ります。</summary>
	public class ActPlayerSleep : ActPlayerBase
	{
		public ActPlayerSleep(Player player)
			: base(player)
		{
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			if (Player.IsStatusSleepFamily())
			{
				sys.Message(string.Format(TermDefinition.DungeonPage.ActPlayerSleepingFormat, Player.Name));
			}
			yield return new WaitForSeconds(Config.WalkingDuration);
		}

		public override PlayerActRecord ToPlayerActRecord()
		{
			return new PlayerActRecord(PlayerActType.Sleep, Player.Dir);
		}
	}
}
