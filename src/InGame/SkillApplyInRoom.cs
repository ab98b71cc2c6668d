/*
 * Base class for skills that hit each enemy around the user. Use gathers the targets with
 * CollectTargets and logs that nothing happened when the list is empty. Otherwise it yields the
 * subclass's Apply for each target in turn, so one effect finishes before the next begins.
 */
using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 使った者のいる部屋の敵 (通路では周り 8 マスの敵) の一人一人に、効果 (<see cref="Apply(CharacterBase, MainSystem)"/>) を順に与えるスキルの基底。
	/// 対象がいなければ「何も起こらなかった」。
	/// </summary>
	public abstract class SkillApplyInRoom : SkillBase
	{
		protected SkillApplyInRoom(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		/// <summary>対象の一人に効果を与えます。</summary>
		protected abstract IEnumerator Apply(CharacterBase target, MainSystem sys);

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			var targets = CollectTargets(sender, sys);
			if (targets.Length == 0)
			{
				yield return LogNothingHappened(sys);
				yield break;
			}

			foreach (var target in targets)
			{
				// 前の対象への効果 (爆発、変身 …) で倒れたり消えたりした敵には与えない
				if (target.IsUseless)
				{
					continue;
				}
				yield return Apply(target, sys);
			}
		}

		/// <summary>部屋 (出入口の外側を含む) の敵、部屋の外なら周り 8 マスの敵を、画面の上の行から (同じ行は右から) 並べます。</summary>
		static Enemy[] CollectTargets(CharacterBase sender, MainSystem sys)
		{
			var room = sys.Floor.FindRoom(sender.Loc);
			var targets = room == null ? sys.CollectNeighborEnemies(sender.Loc) : sys.CollectEnemyInRoomIncludingOuterEntrance(room);
			// Removes null slots and the user itself from the collected array.
			targets = Array.FindAll(targets, e => e != null && !ReferenceEquals(e, sender));
			// Rows sort ascending and columns descending within a row. For example, (2,5), (1,3)
			// and (2,7) become (1,3), (2,7), (2,5).
			Array.Sort(targets, (a, b) => a.Row == b.Row ? -a.Col.CompareTo(b.Col) : a.Row.CompareTo(b.Row));
			return targets;
		}
	}
}
