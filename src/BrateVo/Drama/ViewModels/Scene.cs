/*
 * SceneView reads Size and Position for the stage rect and walks Element as the root of the tree.
 * A null Element shows only the background.
 */
namespace BrateVo.Drama.ViewModels
{
	/// <summary>ドラマの場面です。要素の木 (Element)、背景、画面全体の位置 (揺れ) を持ちます。ビューはこれを写します。</summary>
	public class Scene
	{
		public string Name { get; set; }

		public Size Size { get; set; } = new Size();

		public Element Element { get; set; }

		public Background Background { get; set; } = new Background();

		public Point Position { get; set; } = new Point();
	}
}
