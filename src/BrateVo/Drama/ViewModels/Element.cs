/*
 * A mutable view-model that the views copy every frame. Each instance gets its own Point, Size,
 * Scale and identity rotation, so by default no two elements share them when an animation mutates
 * one in place.
 */
namespace BrateVo.Drama.ViewModels
{
	/// <summary>場面の要素です。位置・大きさ・回転・拡大率・不透明度・重なり順・表示を持ちます。</summary>
	public class Element
	{
		public Point Position { get; set; } = new Point();

		public Size Size { get; set; } = new Size();

		public Rotation Rotation { get; set; } = new RotationQuaternion();

		public Scale Scale { get; set; } = new Scale();

		public double Opacity { get; set; } = 1;

		public int ZIndex { get; set; }

		public bool IsVisible { get; set; } = true;
	}
}
