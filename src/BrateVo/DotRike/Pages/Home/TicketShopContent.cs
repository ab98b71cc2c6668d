/*
 * Shows one expedition-ticket product as a list button. TicketShopContentModel wraps a single
 * ticket master, and the view fills the product name, sales copy, localized price and icon from
 * it. Binding runs once in StartInternal if a model is already set. It runs again each time
 * DataContextChanged fires while the context holds a model.
 */
using System;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
	[DataContextType(typeof(TicketShopContentModel))]
	public class TicketShopContent : BrateVo.DotRike.UI.CommonButton, IDataContextType, IComposite
	{
		#region プロパティ

		Type IDataContextType.DataContextType => typeof(TicketShopContentModel);

		/// <summary>
		/// A reference cast of DataContext: it yields null when DataContext is null and throws if
		/// DataContext holds some other type.
		/// </summary>
		public TicketShopContentModel ViewModel => (TicketShopContentModel)DataContext;

		#endregion

		#region SerializeField

		[SerializeField]
		private Image _thumbnaiImage;

		[SerializeField]
		private Text _nameText;

		[SerializeField]
		private Text _salesText;

		[SerializeField]
		private Text _priceText;

		#endregion

		#region メソッド

		private void OnStart()
		{
			this.DataContextChanged
				.Subscribe(dc =>
				{
					if (ViewModel == null)
					{
						return;
					}
					SetBindingThis(ViewModel);
				});

			this.SourcePropertyChangedEvent
					.Subscribe(value =>
					{
						var e = value.EventArgs;
						var propName = e.PropertyName;
						switch (propName)
						{
							case nameof(ViewModel.Master):
								break;
						}
					});

			if (ViewModel != null)
			{
				SetBindingThis(ViewModel);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();

			OnStart();
		}

		private void SetBindingThis(TicketShopContentModel value)
		{
			// 販売アイテム名
			_nameText.text = value.Master.ProductMaster.Name;

			// 販売アイテムのキャッチコピー
			if (!string.IsNullOrEmpty(value.Master.SalesCopy))
			{
				// The label is only switched on here; with null or empty copy it is left as it
				// was, including any text from an earlier binding.
				_salesText.gameObject.SetActive(true);
				_salesText.text = value.Master.SalesCopy;
			}

			// 販売アイテム金額
			var iapManager = this.GetDataBagValue<IAPManager>();
			// The price is read from the IAPManager in the data bag, keyed by product id, rather
			// than stored in the master.
			_priceText.text = iapManager.GetLocalizedPriceString(value.Master.ProductMaster.Id);

			// 販売アイテムのサムネイル
			_thumbnaiImage.SetItemIcon(ItemCategoryType.ExpeditionTicket, 0);

		}

		#endregion
	}
	public class TicketShopContentModel : BindableBase
	{
		public TicketShopContentModel(ExpeditionTicketMaster master)
		{
			this.Master = master;
		}

		public ExpeditionTicketMaster Master { get; private set; }
	}
}
