/*
 * Drops the player to the next floor when the action limit is reached. It shows the limit message
 * if there is one, plays the pit sound and the trip motion, hides the player and waits one second.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// 大スコール：行動の上限に達したので、プレイヤーが次の階へ落とされます（ActionLimitInfo.IsMoveNextFloor）。
	/// 入力から生まれる行動ではないので、リプレイには記録しません。
	/// </summary>
	public class ActPlayerFallDown : ActPlayerBase
	{
		private readonly ActionLimitInfo _actionLimitInfo;

		public ActPlayerFallDown(Player player, ActionLimitInfo actionLimitInfo)
			: base(player)
		{
			Assert.IsNotNull(actionLimitInfo);
			_actionLimitInfo = actionLimitInfo;
		}

		/// <summary>
		/// Always true, so finishing this act asks for the next floor.
		/// </summary>
		public override bool IsMoveNextFloorRequested
		{
			get { return true; }
		}

		/// <summary>
		/// Costs no action because it is forced on the player.
		/// </summary>
		public override int ConsumptionActCount
		{
			get { return 0; }
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			if (!string.IsNullOrEmpty(_actionLimitInfo.Message))
			{
				yield return sys.MessageWithWait(MessageManager.MessageSystem(_actionLimitInfo.Message));
			}

			sys.Play(SoundEffects.EffectPitfall);
			yield return Player.ActionTrip();
			Player.Visible = false;
			yield return new WaitForSeconds(1.0f);
		}
	}
}
