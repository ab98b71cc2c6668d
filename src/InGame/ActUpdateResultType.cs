namespace InGame
{
	/// <summary>ActUpdater.Update の結果。MainSystem はこれで次の状態を決めます。</summary>
	public enum ActUpdateResultType
	{
		/// <summary>実行中の行動がある</summary>
		Running,
		/// <summary>このターンの行動がすべて終わった</summary>
		Finished,
		/// <summary>プレイヤーが死んだ</summary>
		PlayerDied,
		/// <summary>行動が 1 つ終わった（続きは次の Update）</summary>
		JustFinishedAct,
		/// <summary>プレイヤーの移動が終わり、解説ドラマを再生したい</summary>
		JustFinishedPlayerMoveActAndPlayDramaRequested,
		/// <summary>次の階へ進む</summary>
		MoveNextFloorRequested,
		/// <summary>すべてのアイテムを持って脱出する</summary>
		EscapeDungeonWithAllItemsRequested,
		/// <summary>装備品だけを持って脱出する</summary>
		EscapeDungeonWithOnlyEquipmentsRequested,
		/// <summary>武器と盾だけを持って脱出する</summary>
		EscapeDungeonWithOnlyWeaponAndShieldRequested,
		/// <summary>遠征の報酬を手に入れた（遠征の場面の終わり）</summary>
		ExpeditionItemGot,
		/// <summary>オープニングが終わった</summary>
		OpeningFinished,
		/// <summary>エンディングが終わった</summary>
		EndingFinished
	}
}
