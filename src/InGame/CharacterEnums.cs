/*
 * Enums shared by characters: character kind, fuse state, blast damage kind, rust result and
 * escape kind. Their numbers are set explicitly, and several names are aliases of others.
 */
namespace InGame
{
	/// <summary>キャラクターの種類。SpriteStudio の資源の場所と表示の設定を決めます。</summary>
	public enum CharacterType
	{
		Player = 0,
		Enemy = 1,
		Npc = 2,
		HomePlayer = 3,
		HomeEnemy = 4,
		HomeNpc = 5,
	}

	/// <summary>爆弾系の敵の導火線の状態。</summary>
	public enum BlastMode
	{
		Active = 0,
		Alert = 1,
	}

	/// <summary>爆発に巻き込まれたときのダメージの種類。</summary>
	public enum BlastDamageType
	{
		/// <summary>HP を 1 だけ残す。</summary>
		Hp1 = 0,
		/// <summary>HP を半分にする。</summary>
		HpHalf = 1,
		/// <summary>最小値と最大値の間のダメージ (周囲の敵への巻き込み)。</summary>
		Range = 2,

		/// <summary>
		/// These share values with Hp1 and HpHalf, so a switch cannot list both names, and ToString
		/// of such a value may give either name.
		/// </summary>
		Fixed = Hp1,
		Percentage = HpHalf,
	}

	/// <summary>装備をさびさせた結果。</summary>
	public enum DowngradingEquipmentResultType
	{
		/// <summary>装備していない。</summary>
		None = 0,
		/// <summary>特性で防いだ。</summary>
		Guarded = 1,
		/// <summary>さびた。</summary>
		Downgraded = 2,
		/// <summary>下限に達していてこれ以上さびなかった。</summary>
		LowerLimit = 3,
	}

	/// <summary>脱出の種類。Warp は脱出しない (既定)。</summary>
	public enum SkillEscapeDungeonType
	{
		Warp = 0,
		/// <summary>持ち物すべてを持って脱出する。</summary>
		All = 1,
		/// <summary>装備品だけを持って脱出する。</summary>
		OnlyEquipments = 2,
		/// <summary>武器と盾だけを持って脱出する。</summary>
		OnlyWeaponAndShield = 3,

		/// <summary>
		/// These have the same values as All, OnlyEquipments and OnlyWeaponAndShield, so code
		/// comparing the values treats each pair as one kind.
		/// </summary>
		EscapeDungeon = All,
		BackVillage = OnlyEquipments,
		Explode = OnlyWeaponAndShield,
	}
}
