/*
 * Builds one row per language master, in the repository's order, and marks the rows whose Code
 * equals the manager's LanguageCode. The first marked master is kept as the cancel result. Select
 * keeps at most one row selected, and SelectedLanguage reads it back.
 */
using System.Linq;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// 言語選択ダイアログのモデル。マスターの言語を並べ、今の言語を選択済みにします。結果は選んだ LanguageMaster (やめたら今の言語)。
	/// </summary>
	public class LanguageSelectionDialogModel : BindableBase
	{
		public LanguageSelectionDialogModel(MasterRepository masters, LocalizationManager manager)
		{
			var current = manager.LanguageCode;
			// If several masters share the current code, all of them start selected and the
			// getters take the first. If none matches, CurrentLanguage is null.
			ContentModels = masters.Languages
				.Select(x => new OptionMenuSelectLanguageContentModel(x, x.Code == current))
				.ToArray();
			CurrentLanguage = ContentModels.Where(x => x.IsSelected).Select(x => x.LanguageMaster).FirstOrDefault();
		}

		/// <summary>開いたときの言語 (やめたときの結果)。</summary>
		public LanguageMaster CurrentLanguage { get; private set; }

		public string Title => TermDefinition.SelectLanguageDialog.Title;

		public string SubText => TermDefinition.SelectLanguageDialog.SubText;

		/// <summary>言語の行。</summary>
		public OptionMenuSelectLanguageContentModel[] ContentModels { get; private set; }

		/// <summary>選択中の言語 (なければ先頭)。</summary>
		public LanguageMaster SelectedLanguage
		{
			get
			{
				var selected = ContentModels.FirstOrDefault(x => x.IsSelected) ?? ContentModels.FirstOrDefault();
				return selected == null ? null : selected.LanguageMaster;
			}
		}

		/// <summary>行を選びます (ほかの行の選択は外します)。</summary>
		public void Select(OptionMenuSelectLanguageContentModel content)
		{
			foreach (var x in ContentModels)
			{
				// Passing null, or a row that is not in ContentModels, clears every row;
				// SelectedLanguage then returns the first row's master.
				x.IsSelected = x == content;
			}
		}
	}
}
