/*
 * One dungeon menu entry: a Title that raises change notifications, plus the
 * DungeonMenuDialogResult that the entry stands for. Type reads through to Result.Type, so Result
 * must be set before Type is read.
 */
using System;
using System.ComponentModel;
using WelneLio.Common;
using UniRx;
using UnityEngine.Events;

namespace BrateVo.DotRike.Pages.Dungeon
{
	/// <summary>
	/// メニューの各項目
	/// </summary>
	public class DungeonMenuContentModel : GeneratedCommon.Data.BindableBase
	{
        private struct NotifyRecord
        {
            public string Title;
        }

        private static readonly PropertyChangedEventArgs TitleProperty = new PropertyChangedEventArgs("Title");
        private NotifyRecord _value;
        public string Title
        {
            get { return _value.Title; }
            set { this.SetProperty(ref _value.Title, value, TitleProperty); }
        }
        public DungeonMenuDialogResult Result { get; private set; }
		public DungeonMenuType Type { get { return this.Result.Type; } }

		/// <summary>
		/// Assigning Title through its setter raises PropertyChanged during construction, before
		/// any listener can have subscribed.
		/// </summary>
		public DungeonMenuContentModel(string title, DungeonMenuDialogResult result)
		{
			this.Title = title;
			this.Result = result;
		}
	}
}
