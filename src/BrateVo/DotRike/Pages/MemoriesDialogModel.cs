/*
 * The model for the memories dialog, holding the master repository and gallery model.
 * GetGalleryProgress forwards these and the requested type to the static
 * GallerySelectionDialogModel.GetGalleryProgress, with null as the third argument. Nothing is
 * stored, so every call goes through to that method.
 */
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
