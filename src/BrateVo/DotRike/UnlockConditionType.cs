namespace BrateVo.DotRike
{
    /// <summary>
    /// Values start at 1, so the default 0 matches no member.
    /// </summary>
    public enum UnlockConditionType
    {
        /// <summary>
        /// ダンジョンクリア
        /// </summary>
        Dungeon = 1,

        /// <summary>
        /// 調査依頼クリア
        /// </summary>
        Expedition = 2,

        /// <summary>
        /// 購入
        /// </summary>
        Paid = 3
    }
}
