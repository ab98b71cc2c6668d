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
using BrateVo.Common;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.Pages.Events;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.Pages.Gameover;
using TaskStateMachine.Tasks.Targets;
using BrateVo.DotRike.Client.Game._03_Main._01_MainScene.Codes;
using BrateVo.DotRike.Scores;
using BrateVo.Drama.Data;
using BrateVo.DotRike.Game.Children;
using BrateVo.Drama.Views;
using RandomUtility;
using BrateVo.DotRike.Settings;
using GeneratedCommon;
using BcResponse.GameReliefTextResponse;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Common.Descriptions;
using BrateVo.DotRike.Game.Views.GameObjects.AttractionIcons;

namespace BrateVo.DotRike.Pages
{
    public class MemoriesDialogModel : BindableBase
    {
        private MasterRepository _masters;
        private GalleryModel _galleryModel;
        
        public MemoriesDialogModel(MasterRepository masters, GalleryModel galleryModel)
        {
			_masters = masters;
			_galleryModel = galleryModel;
        }

        public Fraction<int> GetGalleryProgress(GalleryMasterType type)
        {
			return GallerySelectionDialogModel.GetGalleryProgress(_masters, _galleryModel, null, type);
        }
    }
}
