using System;
using TaskNavigation.Navigatables;
using TaskNavigation.Navigatables.Dialogs;
using GeneratedCommon.Data;
using WelneLio.UI.Controls;
using TaskStateMachine.Tasks.Sources;
using BrateVo.DotRike.Common;
using BrateVo.DotRike.Common.Dialogs;
using BrateVo.DotRike.Common.Pages;
using UniRx;
using OcRx;
using BrateVo.DotRike.Configuration;
using BrateVo.DotRike.Game.Repositories;
using BrateVo.DotRike.Game.Apis;
using BrateVo.DotRike.Game.Models;
using BrateVo.DotRike.Game.Views.GameObjects.AttractionBanners;
using BrateVo.DotRike.Game.Views.GameObjects.HomePageTopbars;
using TaskStateMachine.Tasks.States;
using UnityEngine;
using Disposables = System.Reactive.Disposables;
using WelneLio;
using WelneLio.Common;
using BrateVo.DotRike.Common.Controls;
using BrateVo.DotRike.Services;
using GeneratedCommon.Settings;
using TaskStateMachine.Tasks.Sources.Controllers;
using BrateVo.DotRike.Game.Views.DtoHandlers;
using BrateVo.DotRike.Game.Models.Banners;
using BrateVo.DotRike.Game.Views.GameObjects.Shops;
using BrateVo.DotRike.Common.Positions;
using WelneLio.CommonTasks.Requests;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.Common;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Pages.Events;
using BrateVo.DotRike.Pages.Gameover;
using TaskStateMachine.Tasks.Targets;
using BrateVo.DotRike.Client.Game._03_Main._01_MainScene.Codes;
using BrateVo.DotRike.Scores;
using BrateVo.DotRike.Game.Children;
using BrateVo.Drama.Views;
using RandomUtility;
using GeneratedCommon;
using BcResponse.GameReliefTextResponse;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Common.Descriptions;
using BrateVo.DotRike.Game.Views.GameObjects.AttractionIcons;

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
