/*
 * Carries the outcome of the item selection dialog back to its caller. Each factory sets Type, and
 * only CreateSelectItem also fills the item, the tab flag and the scroll position. The other kinds
 * leave those at their defaults.
 */
using InGame;
using WelneLio;
using System;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public struct DungeonItemSelectionDialogResult
	{
		public enum ResultType
		{
			Close,
			SelectItem,
			ShowFoot,
		}


		/// <summary>
		/// Public field; a default-constructed result reads as Close, the first enum member.
		/// </summary>
		public ResultType Type;


		public DungeonItem SelectedItem{ get; private set; }

		public float ScrollPosition { get; private set; }

		public bool SelectedCrystalTab { get; private set; }

		public static DungeonItemSelectionDialogResult
		CreateClose()
		{
			return new DungeonItemSelectionDialogResult()
			{
				Type = ResultType.Close,
			};
		}

		/// <summary>
		/// Saves the list's vertical normalized scroll position (Unity: 0 bottom, 1 top) so the
		/// list can reopen at the same spot. scrollRect must not be null.
		/// </summary>
		public static DungeonItemSelectionDialogResult
		CreateSelectItem( DungeonItem item, bool selectedCrystalTab, ScrollRect scrollRect )
		{
			return new DungeonItemSelectionDialogResult()
			{
				Type = ResultType.SelectItem,
				SelectedItem = item,
				SelectedCrystalTab = selectedCrystalTab,
				ScrollPosition = scrollRect.verticalNormalizedPosition,
			};
		}

		public static DungeonItemSelectionDialogResult
		CreateShowFoot()
		{
			return new DungeonItemSelectionDialogResult()
			{
				Type = ResultType.ShowFoot,
			};
		}
	}
}
