/*
 * The model for one option menu entry: a label, the action to run when it is selected, and an
 * optional icon name. Only Label raises a change notice; SelectedAction and IconName are fixed by
 * the constructor.
 */
using System;
using TaskNavigation.Navigatables;
using TaskNavigation.Navigatables.Dialogs;
using GeneratedCommon.Data;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common;
using UniRx;
using UnityEngine;
using Disposables = System.Reactive.Disposables;
using WelneLio;
using WelneLio.Common;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.Game.Children;
using GeneratedCommon;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages
{
    public class OptionMenuContentModel : BindableBase
    {
        public OptionMenuContentModel(string label, Action<OptionMenuContentModel> selectedAction, string iconName = "")
        {
            Label = label;
            SelectedAction = selectedAction;
            IconName = iconName;
        }

		/// <summary>
		/// Label lives in a struct field so that SetProperty can take it by ref. This works because
		/// _value is a field, not a property returning a copy.
		/// </summary>
		private NotifyRecord _value;

		public string Label
        {
			get { return _value.Label; }
			set { SetProperty (ref _value.Label, value, LabelProperty); }
        }
		public Action<OptionMenuContentModel> SelectedAction { get; private set; }
		public string IconName { get; private set; }

		/// <summary>
		/// The "Label" event args are created once and reused by every setter call. The string must
		/// match the name OptionMenuContent switches on.
		/// </summary>
		static readonly System.ComponentModel.PropertyChangedEventArgs LabelProperty = new System.ComponentModel.PropertyChangedEventArgs ("Label"); struct NotifyRecord
		{
			public string Label;
		}
    }
}
