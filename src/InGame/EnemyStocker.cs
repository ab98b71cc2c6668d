/*
 * Queues pre-built, hidden enemies created at Loc.Zero and hands them out first in, first out.
 */
using System;
using System.Collections.Generic;
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 湧き出る敵を前もって作っておく置き場。作った敵は見えない状態で待ち、<see cref="Pop"/> で作った順に取り出します。
	/// </summary>
	public class EnemyStocker : IDisposable
	{
		readonly Queue<Enemy> _stock = new Queue<Enemy>();

		/// <summary>置いてある敵の数。</summary>
		public int StockCount
		{
			get { return _stock.Count; }
		}

		public void Stock(EnemyMaster enemyMaster, GameSettingMasterDungeon settingMaster)
		{
			Assert.IsNotNull(enemyMaster);
			var enemy = EnemyFactory.Create(enemyMaster, Loc.Zero, settingMaster);
			enemy.Visible = false;
			_stock.Enqueue(enemy);
		}

		/// <summary>いちばん前に作った敵を取り出します。なければ null。</summary>
		public Enemy Pop()
		{
			// A popped enemy is still hidden and at Loc.Zero. It has left the queue, so Dispose no
			// longer covers it.
			return _stock.Count == 0 ? null : _stock.Dequeue();
		}

		public void Dispose()
		{
			while (_stock.Count > 0)
			{
				_stock.Dequeue().Dispose();
			}
		}
	}
}
