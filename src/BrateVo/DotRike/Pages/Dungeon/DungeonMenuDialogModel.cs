/*
 * Builds the fixed list of dungeon menu rows. Each row pairs a label with a result that carries
 * its menu type.
 */
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// ダンジョンメニューダイアログのモデル。チュートリアルでは中断とあきらめるを出しません。
	/// </summary>
	public class DungeonMenuDialogModel : BindableBase
	{
		public DungeonMenuDialogModel(bool isTutorial)
		{
			IsTutorial = isTutorial;
			ContentModels = CreateContentModels(isTutorial).ToArray();
		}

		/// <summary>チュートリアル中か。</summary>
		public bool IsTutorial { get; private set; }

		/// <summary>メニューの項目。</summary>
		public DungeonMenuContentModel[] ContentModels { get; private set; }

		/// <summary>
		/// The order here is the display order. Seven rows always appear; outside the tutorial,
		/// Interrupt and Give Up are added at the end, for nine in total.
		/// </summary>
		static IEnumerable<DungeonMenuContentModel> CreateContentModels(bool isTutorial)
		{
			yield return Create(TermDefinition.DungeonMenuDialog.ShowFoot, DungeonMenuType.ShowFoot);
			yield return Create(TermDefinition.DungeonMenuDialog.ShowStatus, DungeonMenuType.ShowStatus);
			yield return Create(TermDefinition.DungeonMenuDialog.ShowMessageHistory, DungeonMenuType.ShowMessageHistory);
			yield return Create(TermDefinition.GallerySelectionDialog.EnemyGallery, DungeonMenuType.ShowEnemyGallery);
			yield return Create(TermDefinition.GallerySelectionDialog.ItemGallery, DungeonMenuType.ShowItemGallery);
			yield return Create(TermDefinition.GallerySelectionDialog.EquipmentGallery, DungeonMenuType.ShowEquipmentGallery);
			yield return Create(TermDefinition.DungeonMenuDialog.Setting, DungeonMenuType.ShowSettings);
			if (!isTutorial)
			{
				yield return Create(TermDefinition.DungeonMenuDialog.Interupt, DungeonMenuType.ShowDungeonInterruption);
				yield return Create(TermDefinition.DungeonMenuDialog.GiveUp, DungeonMenuType.ShowDungeonGiveUp);
			}
		}

		/// <summary>
		/// Each row gets its own result object, and the dialog closes with that object.
		/// </summary>
		static DungeonMenuContentModel Create(string title, DungeonMenuType type)
		{
			return new DungeonMenuContentModel(title, new DungeonMenuDialogResult(type));
		}
	}
}
