/*
 * Runs a field trap under the player, either stepped on or triggered by the foot command. Run
 * marks the trap discovered and rolls whether it fires; it always fires for the foot command. A
 * fired trap plays its effect through Trap.Use and may then be removed. The fire outcome feeds
 * IsMoveNextFloorRequested, which is meaningful only after Run.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
	/// <summary>
	/// プレイヤーが罠を踏む（移動や突き飛ばしの後）か、足元の罠を自分で起動します（足元コマンド）。
	/// 罠は FireProbability (%) で起動し、起動すると見つかった状態になり、効果のあと FailureProbability (%) で壊れて消えます。
	/// 足元コマンドで起動したときは必ず起動し、1 回の行動として記録されます。
	/// </summary>
	public class ActPlayerFireTrap : ActPlayerTrapBase
	{
		private readonly bool _isFootCommand;
		/// <summary>
		/// Set in Run and false until then.
		/// </summary>
		private bool _isFired;

		public ActPlayerFireTrap(Player player, FieldTrap fieldTrap)
			: this(player, fieldTrap, false)
		{
		}

		public ActPlayerFireTrap(Player player, FieldTrap fieldTrap, bool isFootCommand)
			: base(player, fieldTrap)
		{
			_isFootCommand = isFootCommand;
		}

		/// <summary>罠が起動したか（Run の後で決まります）</summary>
		public bool IsFired { get { return _isFired; } }

		public override bool IsMoveNextFloorRequested
		{
			get { return _isFired && FieldTrap.Trap.IsMoveNextFloorRequested; }
		}

		public override int ConsumptionActCount
		{
			// Only the foot command costs an action; a trap that was stepped on costs 0.
			get { return _isFootCommand ? 1 : 0; }
		}

		public override bool IsInvalid()
		{
			// 罠の上にいないときは踏めません（壊れた罠、すでに移動したなど）
			return Player.Loc != FieldTrap.Loc || Player.Hp <= 0;
		}

		protected override IEnumerator Run(MainSystem sys)
		{
			var trapName = FieldTrap.Name;
			// The trap is marked discovered before the fire roll, so it is revealed even when it
			// does not fire.
			FieldTrap.OnDiscovered(Player.IsBlindness);
			sys.UpdateMinimap();

			_isFired = _isFootCommand || sys.IsFire(FieldTrap.Trap.FireProbability);
			if (!_isFired)
			{
				yield return sys.MessageWithWait(string.Format(TermDefinition.DungeonPage.ActPlayerMissFireTrap_NotFire, trapName));
				yield break;
			}

			sys.Message(string.Format(TermDefinition.DungeonPage.ActPlayerFireTrap_StepOnFormat, trapName));
			// Stores the floor turn in which the trap last fired.
			FieldTrap.LastFiredTurn = sys.FloorTurnCount;
			FieldTrap.PlayOn();

			yield return FieldTrap.Trap.Use(Player, sys);

			// Only spike and pit traps are switched back off after their effect.
			if (FieldTrap.IsSpike || FieldTrap.IsPit)
			{
				FieldTrap.PlayOff();
			}

			// 次の階へ落ちる罠は壊れません（落ちた先にはもうありません）
			if (!IsMoveNextFloorRequested && sys.IsFire(FieldTrap.Trap.FailureProbability))
			{
				yield return new WaitForSeconds(0.3f);
				sys.Message(string.Format(TermDefinition.DungeonPage.ActPlayerFireTrap_BrokenFormat, trapName));
				sys.RemoveFieldTrap(FieldTrap);
			}
		}

		public override PlayerActRecord ToPlayerActRecord()
		{
			// A stepped-on trap is discarded from the record; only the foot command is recorded.
			return _isFootCommand
				? new PlayerActRecord(PlayerActType.FireTrapByFootCommand, Player.Dir)
				: PlayerActRecord.Discard;
		}
	}
}
