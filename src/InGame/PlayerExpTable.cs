/*
 * Turns a player's experience total into a level, a progress fraction toward the next level and an
 * attack base value, using master rows sorted by level. Lookups by level clamp to the table's
 * range and fall back to the nearest lower row. With no rows, every query returns fixed level-1
 * style defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>プレイヤーのレベル表 (経験値からレベル、次のレベルまでの割合、攻撃の基礎値を求めます)。</summary>
	public class PlayerExpTable
	{
		readonly PlayerExpMaster[] _levels;

		public PlayerExpTable(IEnumerable<PlayerExpMaster> masters, Logger logger)
		{
			// A null sequence is treated as empty. Sorting here lets CalcExpInfo and Find rely on
			// level order.
			_levels = (masters ?? Enumerable.Empty<PlayerExpMaster>()).OrderBy(e => e.Level).ToArray();
			if (_levels.Length == 0 && logger != null)
			{
				logger.Warning("PlayerExpMaster がありません");
			}
		}

		/// <summary>最大レベル。</summary>
		public int PlayerMaxLevel
		{
			get { return _levels.Length == 0 ? 1 : _levels[_levels.Length - 1].Level; }
		}

		/// <summary>経験値 exp のときのレベル、次のレベルまでの割合 (0～1、最大レベルでは 1)、攻撃の基礎値。</summary>
		public Tuple<int, float, int> CalcExpInfo(int exp)
		{
			if (_levels.Length == 0)
			{
				return Tuple.Create(1, 0.0f, 1);
			}

			var index = 0;
			// Keeps the last row whose Exp is at or below exp, so an exp below the first row still
			// maps to index 0. For example, with rows at Exp 0, 10 and 30, an exp of 15 gives
			// index 1.
			for (int i = 0; i < _levels.Length; i++)
			{
				if (_levels[i].Exp <= exp)
				{
					index = i;
				}
			}
			var current = _levels[index];
			float gauge;
			if (index + 1 < _levels.Length)
			{
				var next = _levels[index + 1];
				// The span is at least 1, so equal Exp values cannot divide by zero, and the
				// result is clamped to 0..1. Continuing the example, (15-10)/(30-10) = 0.25.
				var span = Math.Max(1, next.Exp - current.Exp);
				gauge = Math.Max(0.0f, Math.Min(1.0f, (float)(exp - current.Exp) / span));
			}
			else
			{
				gauge = 1.0f;
			}
			return Tuple.Create(current.Level, gauge, current.AttackBaseValue);
		}

		/// <summary>レベル level の攻撃の基礎値。</summary>
		public int GetAttackBaseValue(int level)
		{
			var master = Find(level);
			return master == null ? 1 : master.AttackBaseValue;
		}

		/// <summary>レベル level になるのに要る経験値。</summary>
		public int GetExpRequipedToLevel(int level)
		{
			var master = Find(level);
			return master == null ? 0 : master.Exp;
		}

		PlayerExpMaster Find(int level)
		{
			if (_levels.Length == 0)
			{
				return null;
			}
			// Clamps to the lowest and highest levels, then takes the highest row not above the
			// clamped level, so a gap in levels falls back to the row below it.
			var clamped = Math.Max(_levels[0].Level, Math.Min(PlayerMaxLevel, level));
			return _levels.LastOrDefault(e => e.Level <= clamped) ?? _levels[0];
		}
	}
}
