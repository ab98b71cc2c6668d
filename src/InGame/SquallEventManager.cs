/*
 * Holds the floor count and the list of squall entries. FindActionLimitInfo returns the first
 * entry whose ActionCount equals the floor turn exactly, so an entry matches on that one turn
 * only.
 */
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>
	/// 大スコール（フロアでの行動の上限）の管理。フロアの経過ターンが ActionLimitInfo.ActionCount に達したときに、
	/// その警告（Message）か、次の階へ落とす（IsMoveNextFloor）情報を返します。
	/// 最下階には次の階がないので、落とす情報は返しません。
	/// </summary>
	public class SquallEventManager
	{
		private readonly int _floorCount;
		private readonly ActionLimitInfo[] _actionLimitInfos;

		public SquallEventManager(int floorCount, ActionLimitInfo[] actionLimitInfos)
		{
			_floorCount = floorCount;
			// A null list becomes an empty array, so the search loop needs no null check.
			_actionLimitInfos = actionLimitInfos ?? new ActionLimitInfo[0];
		}

		/// <summary>このフロアの経過ターンで起こる大スコールの情報。なければ null。</summary>
		public ActionLimitInfo FindActionLimitInfo(int floorTurn, int floorNumber)
		{
			// With floorCount 10 and floorNumber 10, this is the last floor: any IsMoveNextFloor
			// entry is skipped and the search goes on to other entries for the same turn. A
			// floorCount of 0 or less marks no floor as last.
			var isLastFloor = _floorCount > 0 && floorNumber >= _floorCount;
			for (var i = 0; i < _actionLimitInfos.Length; i++)
			{
				var info = _actionLimitInfos[i];
				if (info == null || info.ActionCount != floorTurn)
				{
					continue;
				}
				if (info.IsMoveNextFloor && isLastFloor)
				{
					continue;
				}
				return info;
			}
			return null;
		}
	}
}
