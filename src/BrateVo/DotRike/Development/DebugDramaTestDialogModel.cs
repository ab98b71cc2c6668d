/*
 * Flattens the master repository's drama groups into one list of playable entries. The list is
 * sorted by group ID, then by drama ID within each group.
 */
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Development
{
	/// <summary>
	/// ドラマ確認用デバッグダイアログのモデル。マスターにある全ドラマを一覧にします。
	/// </summary>
	public class DebugDramaTestDialogModel : BindableBase
	{
		public DebugDramaTestDialogModel(MasterRepository masters)
		{
			// A null group list or a null drama array counts as empty, so missing master data
			// gives an empty list instead of an exception.
			Items = (masters.Dramas ?? Enumerable.Empty<DramaMaster>())
				.OrderBy(x => x.Id)
				.SelectMany(master => (master.Dramas ?? new Drama[0])
					.OrderBy(x => x.Id)
					.Select(drama => new DebugDramaTestItem(master, drama)))
				.ToArray();
		}

		/// <summary>再生できるドラマ。</summary>
		public IReadOnlyList<DebugDramaTestItem> Items { get; private set; }
	}

	/// <summary>
	/// ドラマ確認用デバッグダイアログの一項目。DramaMaster の ID がドラマの種類です。
	/// </summary>
	public class DebugDramaTestItem
	{
		public DebugDramaTestItem(DramaMaster master, Drama drama)
		{
			// The group ID is cast straight to DramaCategory, so group IDs must match the enum's
			// values. For example, group 3 with drama 12 is labeled "[3:title] 12:title".
			Category = (DramaCategory)master.Id;
			DramaId = drama.Id;
			Label = $"[{master.Id}:{master.Title}] {drama.Id}:{drama.Title}";
		}

		/// <summary>ドラマの種類 (DramaMaster の ID)。</summary>
		public DramaCategory Category { get; private set; }

		/// <summary>ドラマの ID。</summary>
		public int DramaId { get; private set; }

		/// <summary>一覧に出す名前。</summary>
		public string Label { get; private set; }
	}
}
