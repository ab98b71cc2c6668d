/*
 * Fades a color's alpha toward a target byte by animating an integer and writing each value back
 * into that same color's A channel.
 */
using System.Threading;
using System.Threading.Tasks;
using WelneLio.Timeline;
using BrateVo.Drama.ViewModels;

namespace BrateVo.Drama.Player
{
	internal static class ColorExtensions
	{
		public static Task Fade(this Color color, byte alpha, Duration duration, CancellationToken ct)
		{
			var fade = new IntegerAnimation { From = color.A, To = alpha, Duration = duration };
			return fade.StartAsync(() => color.A = (byte)fade.Value, ct);
		}
	}
}
