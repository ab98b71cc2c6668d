/*
 * A shop list row, built on CommonButton, that shows an item's icon, name, price, a new marker and
 * a limited label from a ShopContentModel. OnStart pushes all five values on every data context
 * change, and once at start if a view model is already set. It pushes a single value when a
 * matching property-change name arrives. Missing values fall back to false, null or 0.
 */
using System;
using WelneLio;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [DataContextType(typeof(ShopContentModel))]
    public class ShopContent : CommonButton, IDataContextType
    {
        #region Serialize Fields

        [SerializeField]
        private Image _thumbnaiImage = default;
        [SerializeField]
        private Text _nameText = default;
        [SerializeField]
        private Image _newIconImage = default;
        [SerializeField]
        private Text _limitedText = default;
        [SerializeField]
        private Text _priceText = default;

        #endregion

        #region Captions

        Type IDataContextType.DataContextType { get { return typeof(ShopContentModel); } }

        public ShopContentModel ViewModel { get { return (ShopContentModel)DataContext; } }

        #endregion

        #region Methods

        /// <summary>Proccess Behaviors after Start()</summary>
        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // A null context returns early and leaves the row showing its last values.
                if (ViewModel == null)
                    return;
                SetIsNew(ViewModel?.IsNew ?? false);
                SetThumbnail(ViewModel?.Thumbnail);
                SetDisplayName(ViewModel?.DisplayName);
                SetSellingPrice(ViewModel?.SellingPrice ?? 0);
                SetIsLimited(ViewModel?.IsLimited ?? false);
            });

            SourcePropertyChangedEvent.Subscribe(
                value => 
                {
                    switch (value.EventArgs.PropertyName)
                    {
                        // Master has no visual of its own, so its change is matched and ignored;
                        // names not in the switch are ignored too.
                        case "Master":
                            break;  // Pass Through
                        case "IsNew":
                            SetIsNew(ViewModel?.IsNew ?? false);
                            break;
                        case "Thumbnail":
                            SetThumbnail(ViewModel?.Thumbnail);
                            break;
                        case "DisplayName":
                            SetDisplayName(ViewModel?.DisplayName);
                            break;
                        case "SellingPrice":
                            SetSellingPrice(ViewModel?.SellingPrice ?? 0);
                            break;
                        case "IsLimited":
                            SetIsLimited(ViewModel?.IsLimited ?? false);
                            break;
                    }
                });

            // Runs the same five setters as the context-change handler, for a view model that
            // already exists at start.
            if (ViewModel != null)
            {
                SetIsNew(ViewModel?.IsNew ?? false);
                SetThumbnail(ViewModel?.Thumbnail);
                SetDisplayName(ViewModel?.DisplayName);
                SetSellingPrice(ViewModel?.SellingPrice ?? 0);
                SetIsLimited(ViewModel?.IsLimited ?? false);
            }
        }

        /// <summary>Called when first, after Awake() and Start().</summary>
        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            // The label text is fixed once here; SetIsLimited only shows or hides the object, so
            // the text survives toggling.
            _limitedText.text = TermDefinition.ShopContent.Limited;
        }
        #endregion

        #region Methods(Setter)
        private void SetThumbnail(ItemMaster value)
        {
            _thumbnaiImage.SetItemIcon(value);
        }

        private void SetDisplayName(string value)
        {
            _nameText.text = value;
        }

        private void SetIsNew(bool value)
        {
            // The new marker is shown or hidden by activating its GameObject, not by changing the
            // image.
            _newIconImage.gameObject.SetActive(value);
        }

        private void SetSellingPrice(int value)
        {
            // The price text is ToSeparateString's output followed by G; with no view model, the
            // ?? 0 in the callers passes 0 here.
            _priceText.text = $"{value.ToSeparateString()}G";
        }

        private void SetIsLimited(bool value)
        {
            _limitedText.gameObject.SetActive(value);
        }
        #endregion
    }
}
