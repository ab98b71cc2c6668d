/*
 * Shows a gamepad button icon; when the icon joins its parent's layout, it is moved to the first
 * sibling so it is laid out first.
 */
using UnityEngine;
using UnityEngine.UI;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike
{
	public class GamePadGuideView : CommonView
	{
		[SerializeField]
		LayoutElement _layout;

		[SerializeField]
		Image _iconImage;

		public void SetButtonImage(GamePadController.Button btnNo, bool ignoreLayout = true)
		{
			_iconImage.SetGamePadIconImage(btnNo);
			_layout.ignoreLayout = ignoreLayout;
			if(ignoreLayout == false) {
				transform.SetAsFirstSibling ();
			}
		}
	}
}
