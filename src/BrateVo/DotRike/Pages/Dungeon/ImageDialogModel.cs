// ImageDialogModel

using GeneratedCommon;
using GeneratedCommon.Data;
using WelneLio;
using BrateVo.DotRike.Dialog;
using WelneLio.UI.Controls;
using System.ComponentModel;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Pages.Dungeon;
using InGame;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// 挿絵 の ViewModel
    /// </summary>
    public class ImageDialogModel : BindableBase
    {
        /// <summary>
        /// 挿絵 を初期化します
        /// </summary>
        ///
        /// <param name="description">
        /// 説明
        /// </param>
        /// <param name="imageId">
        /// 画像 ID
        /// </param>
        public ImageDialogModel(string description, int imageId)
        {
            // Both values are fixed here. The auto-property setters raise no change notification,
            // so the dialog's Description and ImageId cases only run if something else raises
            // them.
            this.Description = description;
            this.ImageId = imageId;
        }

        /// <summary>
        /// 取得: 説明
        /// </summary>
        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// 取得: 画像 ID
        /// </summary>
        public int ImageId
        {
            get;
            private set;
        }
    }
}
