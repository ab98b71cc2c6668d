/*
 * Four margin values, set only through the full constructor. ElementView subtracts left plus
 * right, and top plus bottom, from the message size.
 */
namespace BrateVo.Drama.ViewModels
{
	/// <summary>四辺の余白です。</summary>
	public class Thickness
	{
		public double Left { get; set; }
		public double Top { get; set; }
		public double Right { get; set; }
		public double Bottom { get; set; }

		public Thickness(double left, double top, double right, double bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}
}
