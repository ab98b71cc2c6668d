/*
 * Builds a cell-to-enemy lookup once, in the constructor, so later moves are not reflected and a
 * new finder is needed after positions change.
 */
using System.Collections.Generic;

namespace InGame
{
	/// <summary>ある時点の敵の位置で引く検索器 (大型の敵は 4 マスすべてで見つかります)。</summary>
	public class EnemyFinder
	{
		readonly Dictionary<Loc, Enemy> _enemies = new Dictionary<Loc, Enemy>();

		public EnemyFinder(IEnumerable<Enemy> enemies)
		{
			foreach (var enemy in enemies)
			{
				// Null and IsUseless enemies are skipped, and where two enemies share a cell the
				// first one in the list keeps it.
				if (enemy == null || enemy.IsUseless)
				{
					continue;
				}
				foreach (var loc in enemy.Locs)
				{
					if (!_enemies.ContainsKey(loc))
					{
						_enemies.Add(loc, enemy);
					}
				}
			}
		}

		/// <summary>loc にいる敵。いなければ null。</summary>
		public Enemy Find(Loc loc)
		{
			Enemy enemy;
			return _enemies.TryGetValue(loc, out enemy) ? enemy : null;
		}
	}
}
