/*
 * Builds the rows for a dialog that lists adventure results, either as the stored history or as
 * one dungeon's ranking. The history constructor makes plain rows with no rank and no New mark.
 * The ranking constructor numbers the rows, marks the row whose date equals the current result's
 * date, and fills a separate block for that result with a label and a rank text. The dialog binds
 * to these values once they are built.
 */
using System.Linq;
using BrateVo.DotRike.Game.Children;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// 冒険の結果の一覧ダイアログのモデル: 冒険の履歴か、一つのダンジョンのランキング。結果は選ばれた AdventureResult (閉じたら null)。
	/// </summary>
	public class AdventureResultSelectionDialogModel : BindableBase
	{
		/// <summary>冒険の履歴 (新しい順、保護したものを除く)。</summary>
		public AdventureResultSelectionDialogModel(DungeonModel dungeonModel)
		{
			// In history mode every row gets rank 0 and IsNew false, and SubTitle, NewResult and
			// the new-result texts stay null.
			IsHistory = true;
			Title = TermDefinition.AdventureResultSelectionDialog.History;
			ContentModels = dungeonModel.RankingStorage.GetHistory()
				.Select(x => new AdventureResultSelectionContentModel(0, x, false))
				.ToArray();
		}

		/// <summary>
		/// ダンジョンのランキング。newResult (今回の結果、なければ null) は一覧で New 印を付け、一覧の下にも順位付きで出します。
		/// </summary>
		public AdventureResultSelectionDialogModel(DungeonModel dungeonModel, int dungeonMasterId, AdventureResult newResult, MasterRepository masters)
		{
			// The dungeon master is looked up once and supplies both the time-attack flag and the
			// subtitle.
			var master = masters.GetDungeon(dungeonMasterId);
			IsTimeAttack = master.IsTimeAttack;
			Title = IsTimeAttack
				? TermDefinition.AdventureResultSelectionDialog.ClearTimeTitle
				: TermDefinition.AdventureResultSelectionDialog.Title;
			SubTitle = master.DungeonName;
			// Ranks count from 1 by list position: the third returned result gets rank 3. A row is
			// marked New only when its Date equals newResult.Date, and with no newResult no row is
			// marked.
			ContentModels = dungeonModel.RankingStorage.GetRanking(dungeonMasterId)
				.Select((x, i) => new AdventureResultSelectionContentModel(i + 1, x, newResult != null && x.Date == newResult.Date))
				.ToArray();

			if (newResult != null)
			{
				// The rank comes from the first row marked New. If no ranking row shares the new
				// result's date, rank stays 0 and the text reads as outside the ranking; for
				// example, a match on the fifth row gives rank 5 and the ranking format is filled
				// with 5.
				var rank = ContentModels.FirstOrDefault(x => x.IsNew)?.Rank ?? 0;
				NewResult = new AdventureResultSelectionContentModel(rank, newResult, true);
				NewResultLabel = IsTimeAttack
					? TermDefinition.AdventureResultSelectionDialog.MyClearTime
					: TermDefinition.AdventureResultSelectionDialog.MyScore;
				NewResultRankText = rank == 0
					? TermDefinition.AdventureResultSelectionDialog.OutsideTheRanking
					: string.Format(TermDefinition.AdventureResultSelectionDialog.RankingFormat, rank);
			}
		}

		/// <summary>履歴の一覧か (そうでなければランキング)。</summary>
		public bool IsHistory { get; private set; }

		public bool IsTimeAttack { get; private set; }

		public string Title { get; private set; }

		/// <summary>ランキングのダンジョン名 (履歴なら null)。</summary>
		public string SubTitle { get; private set; }

		/// <summary>一覧の行。</summary>
		public AdventureResultSelectionContentModel[] ContentModels { get; private set; }

		/// <summary>結果が一つもないか。</summary>
		public bool IsEmpty => ContentModels.Length == 0;

		/// <summary>
		/// The empty message is the same for history and ranking.
		/// </summary>
		public string EmptyMessage => TermDefinition.AdventureResultSelectionDialog.NoAdventureResultsFoundMessage;

		/// <summary>今回の結果 (なければ null)。</summary>
		public AdventureResultSelectionContentModel NewResult { get; private set; }

		/// <summary>今回の結果の見出し (今回のスコア / 今回のクリアタイム)。</summary>
		public string NewResultLabel { get; private set; }

		/// <summary>今回の結果の順位 (n位 / ランク外)。</summary>
		public string NewResultRankText { get; private set; }
	}
}
