/*
 * A list row template for one baggage item in the dungeon confirmation dialog, built on
 * CommonButton. It binds its DungeonConfirmationItemContentModel through SetBindingThis whenever
 * the data context changes, and once at start if one is already set.
 */
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    ///
    /// ダンジョン事前確認畫面で表示所持品目表示用テンプレート
    /// 
    [DataContextType(typeof(DungeonConfirmationItemContentModel))]
    public partial class DungeonConfirmationItemContent : CommonButton, IDataContextType
    {
        [SerializeField]
        private ContentControl _thumbnailControl;

        [SerializeField] private Text _itemNameText;

        /// ///
        /// BindingThisのタイプを返す
        /// 
        Type IDataContextType.DataContextType
        {
            get { return typeof(DungeonConfirmationItemContentModel); }
        }

        /// ///
        /// BindingThisをDungeonConfirmationItemContentModelにキャストして取得します。
        /// 
        public new DungeonConfirmationItemContentModel ViewModel
        {
            // Null while unbound; the cast throws if the data context is some other type.
            get { return (DungeonConfirmationItemContentModel)DataContext; }
        }

        /// ///
        /// 開始
        /// 
        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                SetBindingThis(ViewModel);
            });
            // Every listed property name is matched and ignored, so a row changes only when it is
            // rebound.
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "ItemType":
                        break;
                    case "ImageId":
                        break;
                    case "ItemName":
                        break;
                    case "IsEquiped":
                        break;
                }
            });
            // Covers a model that was assigned before Start ran.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        ///
        /// 開始時の挙動をオーバーライドする場合、InternalStartの代わりに本メソッドを使用します。
        /// 
        protected override void StartInternal()
        {
            // Base setup runs before the subscriptions are made.
            base.StartInternal();
            OnStart();
        }
    }
}
