namespace InGame
{
	/// <summary>行動を ActUpdater のどの列に積むか。Highest は他のすべての行動より先に実行されます。</summary>
	public enum ActPriority
	{
		Normal,
		/// <summary>
		/// By declaration order, Normal is 0 and Highest is 1.
		/// </summary>
		Highest
	}
}
