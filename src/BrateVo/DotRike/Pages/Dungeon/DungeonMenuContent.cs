/*
 * A menu entry button that shows its bound DungeonMenuContentModel's Title as the button label.
 * The label is set when the data context changes, and also at start if a model is already present.
 * Title, Result and Type change notifications are subscribed to, but no case updates the label, so
 * a new Title reaches it through a rebind.
 */
using System;
using WelneLio;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskLibrary;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
	[DataContextType(typeof(DungeonMenuContentModel))]
	public class DungeonMenuContent : CommonButton, IDataContextType
	{
		private void OnStart()
		{
			// ValueChangedの購読
			DataContextChanged
				.Subscribe(dc =>
				{
					if (ViewModel == null) return;

					this.SetBindingThis(this.ViewModel);
				});
			
			// PropertyChangedの購読
			SourcePropertyChangedEvent.Subscribe(value =>
				{
					switch (value.EventArgs.PropertyName)
					{
						case nameof(DungeonMenuContentModel.Title):
							break;
						case nameof(DungeonMenuContentModel.Result):
							break;
						case nameof(DungeonMenuContentModel.Type):
							break;
					}
				});

			// DataContextの値がすでに入っていたら反映する
			if (ViewModel != null)
			{
				this.SetBindingThis(this.ViewModel);
			}
		}

		/// <summary>
		/// The base button setup must finish before the bindings are hooked up.
		/// </summary>
		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();
		}

		#region IDataContextType

		Type IDataContextType.DataContextType
		{
			get { return typeof(DungeonMenuContentModel); }
		}

		public DungeonMenuContentModel ViewModel
		{
			get { return (DungeonMenuContentModel)DataContext; }
		}

		#endregion

		/// <summary>
		/// The Title text is written to the button's Label.
		/// </summary>
		private void SetBindingThis(DungeonMenuContentModel value)
		{
			this.Label = value.Title;
		}
	}
}
