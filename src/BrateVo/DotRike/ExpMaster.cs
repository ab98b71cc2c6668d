/*
 * Looks up the experience needed for a level, returning int.MaxValue when the level is out of
 * range or missing.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrateVo.DotRike
{
	public static class PlayerExpMasterExtensions
	{
		public static int GetRequiredExp(this IEnumerable<PlayerExpMaster> masters, int level)
		{
			var master = masters.FirstOrDefault(x => x.Level == level);
			// The level must be positive and below the number of masters, so with 10 masters level
			// 10 yields int.MaxValue even if a master for it exists; masters is enumerated twice.
			return 0 < level && level < masters.Count() && master != null
				? master.Exp
				: int.MaxValue;
		}
	}
}
