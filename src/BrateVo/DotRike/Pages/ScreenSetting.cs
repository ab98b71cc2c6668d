/*
 * Keeps the reference resolution and derives values from the live Screen size: the viewport as a
 * ratio of the reference, and a dialog scale. The static SetDialogScale looks this setting up in a
 * dialog's data bag and applies the scale. The extension lets a DialogBase call it as
 * dialog.SetDialogScale().
 */
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages
{
	/// <summary>画面の設定 (データバッグに置きます): 画面を作った基準の解像度と、ダイアログを画面に収める縮尺。</summary>
	public class ScreenSetting
	{
		public ScreenSetting(Vector2 referenceResolution) => ReferenceResolution = referenceResolution;

		public Vector2 ReferenceResolution { get; }

		/// <summary>画面の大きさ (基準の解像度を 1 とした割合)。</summary>
		public Vector2 ViewPortSize => new Vector2(Screen.width / ReferenceResolution.x, Screen.height / ReferenceResolution.y);

		/// <summary>ダイアログの縮尺: 画面が基準より縦長なら、横幅に収まるように小さくします。</summary>
		public float DialogScale => Mathf.Min(1f, Screen.width / (float)Screen.height / (ReferenceResolution.x / ReferenceResolution.y));

		/// <summary>ダイアログをデータバッグの ScreenSetting の縮尺にします。</summary>
		public static void SetDialogScale(FrameworkElement dialog)
		{
			var setting = dialog.GetDataBagValue<ScreenSetting>();
			// Without a ScreenSetting in the data bag, the dialog's scale is left unchanged.
			if (setting != null)
				dialog.transform.localScale = Vector3.one * setting.DialogScale;
		}
	}

	public static class ScreenSettingExtensions
	{
		public static void SetDialogScale(this DialogBase dialog) => ScreenSetting.SetDialogScale(dialog);
	}
}
