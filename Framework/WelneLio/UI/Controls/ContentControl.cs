/*
 * Shows one child view for the current DataContext, destroying the previous child on each change
 * and creating none when the model is null.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
	/// <summary>子のビューを一つ持ち、DataContext の型に合うビューを作ってモデルを渡します。</summary>
	public class ContentControl : FrameworkElement
	{
		FrameworkElement _content;

		private protected override void OnDataContextChanged(object dataContext)
		{
			if (_content != null)
				Destroy(_content.gameObject);
			_content = dataContext == null ? null : DataContextViews.Create<FrameworkElement>(dataContext, transform);
		}
	}
}
