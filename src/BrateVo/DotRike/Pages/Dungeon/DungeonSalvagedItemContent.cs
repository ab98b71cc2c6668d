/*
 * Shows one salvaged item row by putting the model's thumbnail model into a content control and
 * its display name into a text. It binds at start and again whenever the data context changes to a
 * non-null model.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// 持ち帰ったアイテム一つの行 (サムネイルと名前)。
	/// </summary>
	[DataContextType(typeof(DungeonSalvagedItemContentModel))]
	public class DungeonSalvagedItemContent : CommonView, IDataContextType
	{
		[SerializeField]
		ContentControl _thumbnailControl;

		[SerializeField]
		Text _nameText;

		Type IDataContextType.DataContextType => typeof(DungeonSalvagedItemContentModel);

		public DungeonSalvagedItemContentModel ViewModel => (DungeonSalvagedItemContentModel)DataContext;

		void OnStart()
		{
			// The binding is redone on each model change, which lets a list reuse the row for
			// another item.
			DataContextChanged.Subscribe(dc =>
			{
				if (ViewModel == null) return;
				SetBindingThis(ViewModel);
			});

			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();
		}

		/// <summary>
		/// The thumbnail control receives the prepared thumbnail model, and the name text receives
		/// the prepared display name.
		/// </summary>
		void SetBindingThis(DungeonSalvagedItemContentModel value)
		{
			_thumbnailControl.DataContext = value.Thumbnail;
			_nameText.text = value.DisplayName;
		}
	}
}
