/*
 * Animates element and background properties for the drama player. Each method builds a timeline
 * that runs from the target's current value to the requested one over the given duration. It
 * passes StartAsync a callback that writes the animation's Value back onto the target, along with
 * the caller's cancellation token. The task StartAsync returns is handed straight back to the
 * caller.
 */
using System.Threading;
using System.Threading.Tasks;
using WelneLio.Timeline;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	public class DefaultAnimationProvider : IAnimationProvider
	{
		public Task MoveTo(Element element, int x, int y, int duration, CancellationToken ct)
		{
			var anime = new PointAnimation
			{
				From = element.Position,
				To = new Point(x, y),
				Duration = new Duration(duration)
			};
			// Each callback assigns the animation's single Value object, so the element's Position
			// ends up referring to that shared instance.
			return anime.StartAsync(() => element.Position = anime.Value, ct);
		}

		public Task Resize(Element element, int width, int height, int duration, CancellationToken ct)
		{
			var anime = new SizeAnimation
			{
				From = element.Size,
				To = new Size(width, height),
				Duration = new Duration(duration)
			};
			return anime.StartAsync(() => element.Size = anime.Value, ct);
		}

		public Task Rotate(Element element, Rotation rotation, int duration, CancellationToken ct)
		{
			// Ends that are other Rotation kinds are converted to quaternions, since
			// RotationAnimation interpolates only RotationQuaternion values.
			var anime = new RotationAnimation
			{
				From = element.Rotation as RotationQuaternion ?? new RotationQuaternion(element.Rotation.ToQuaternion()),
				To = rotation as RotationQuaternion ?? new RotationQuaternion(rotation.ToQuaternion()),
				Duration = new Duration(duration)
			};
			return anime.StartAsync(() => element.Rotation = anime.Value, ct);
		}

		public Task Scale(Element element, double x, double y, int duration, CancellationToken ct)
		{
			var anime = new ScaleAnimation
			{
				From = element.Scale,
				To = new Scale(x, y),
				Duration = new Duration(duration)
			};
			return anime.StartAsync(() => element.Scale = anime.Value, ct);
		}

		public Task Fade(Element element, double opacity, int duration, CancellationToken ct)
		{
			var anime = new DoubleAnimation { From = element.Opacity, To = opacity, Duration = new Duration(duration) };
			return anime.StartAsync(() => element.Opacity = anime.Value, ct);
		}

		public Task Fade(Background background, double opacity, int duration, CancellationToken ct)
		{
			var anime = new DoubleAnimation { From = background.Opacity, To = opacity, Duration = new Duration(duration) };
			return anime.StartAsync(() => background.Opacity = anime.Value, ct);
		}

		public Task Fade(Background background, Color color, int duration, CancellationToken ct)
		{
			// Animates all four channels of the background color, unlike ColorExtensions.Fade,
			// which changes only alpha.
			var anime = new ColorAnimation { From = background.Color, To = color, Duration = new Duration(duration) };
			return anime.StartAsync(() => background.Color = anime.Value, ct);
		}
	}
}
