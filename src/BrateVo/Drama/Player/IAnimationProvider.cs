/*
 * Declares the animation contract that the player awaits: each method returns a Task and takes a
 * CancellationToken. The element or background is passed by reference, so an implementation
 * changes its values over time.
 */
using System.Threading;
using System.Threading.Tasks;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	/// <summary>要素や背景の値を時間をかけて変えるアニメーションを提供します。時間はミリ秒です。</summary>
	public interface IAnimationProvider
	{
		Task MoveTo(Element element, int x, int y, int duration, CancellationToken ct);

		Task Resize(Element element, int width, int height, int duration, CancellationToken ct);

		Task Rotate(Element element, Rotation rotation, int duration, CancellationToken ct);

		Task Scale(Element element, double x, double y, int duration, CancellationToken ct);

		Task Fade(Element element, double opacity, int duration, CancellationToken ct);

		/// <summary>
		/// Fades the background image's opacity value.
		/// </summary>
		Task Fade(Background background, double opacity, int duration, CancellationToken ct);

		/// <summary>
		/// Fades the background's color rather than its opacity.
		/// </summary>
		Task Fade(Background background, Color color, int duration, CancellationToken ct);
	}
}
