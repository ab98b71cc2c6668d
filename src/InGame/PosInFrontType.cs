/*
 * Gives three FindFrontResultType values a second set of names; Destination maps to Nothing.
 */
namespace InGame
{
	/// <summary>
	/// FindFrontResult.Type (FindFrontResultType) の別名。Destination = 何にも当たらず到達点まで進んだ。
	/// </summary>
	public static class PosInFrontType
	{
		public const FindFrontResultType Destination = FindFrontResultType.Nothing;

		public const FindFrontResultType Character = FindFrontResultType.Character;

		public const FindFrontResultType Wall = FindFrontResultType.Wall;
	}
}
