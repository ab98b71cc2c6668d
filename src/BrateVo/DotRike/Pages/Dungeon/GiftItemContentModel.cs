/*
 * Turns one RewardItem into the two values a gift row shows. Both come from the reward's
 * ItemMaster: the thumbnail from its type and image id, and the name from GetDisplayName applied
 * to the reward's Value. They are set only in the constructor.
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
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Game.Children;
using GeneratedCommon;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Dungeon
{
	public class GiftItemContentModel
	{
		public GiftItemContentModel (RewardItem reward)
		{
			var masters = reward.ItemMaster;
			Thumbnail = new ItemThumbnailContentModel (masters.Type, masters.ImageId, false);
			DisplayName = masters.GetDisplayName (reward.Value);
		}
		public ItemThumbnailContentModel Thumbnail { get; private set; }
		public string DisplayName { get; private set; }
	}
}
