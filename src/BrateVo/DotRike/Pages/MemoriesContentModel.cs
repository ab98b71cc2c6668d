/*
 * Data for one memories row: its label, the dialog result returned when the row is chosen, and an
 * optional progress fraction. Progress defaults to null, which makes the row hide its progress
 * display. All values are set only in the constructor, so no change notices follow.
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
    public class MemoriesContentModel : BindableBase
    {
        public MemoriesContentModel(string label, MemoriesDialogResult memoriesDialogResult, Fraction<int> progress = null)
        {
            Label = label;
            MemoriesDialogResult = memoriesDialogResult;
            Progress = progress;
        }
        public string Label { get; private set; }
        public MemoriesDialogResult MemoriesDialogResult { get; private set; }
        public Fraction<int> Progress { get; private set; }
    }
}
