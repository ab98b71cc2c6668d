/*
 * A snapshot of a GiftMaster for the one-time gift dialog. The constructor eagerly converts every
 * master item into a GiftItemContentModel with ToArray, so the dialog receives a fixed array. It
 * also copies the name and guide info. None of these properties raise change notices after
 * construction.
 */
using System.Linq;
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
using BrateVo.DotRike.Game.Children;
using GeneratedCommon;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Common.Thumbnail;

namespace BrateVo.DotRike.Pages.Dungeon
{
    public class OneTimeGiftItemDialogModel : BindableBase
    {
        public OneTimeGiftItemDialogModel(GiftMaster giftMaster)
        {
			Items = giftMaster.Items.Select(x =>
			{
				return new GiftItemContentModel(x);
			}).ToArray();
			Name = giftMaster.Name;
			GuideInfo = giftMaster.GiftGuideInfo;
        }

		public GiftItemContentModel[] Items { get; private set; }
		public string Name { get; private set; }
		public GiftGuideInfo GuideInfo { get; private set; }
    }
}
