/*
 * Defines the kinds of damage and death cause, and a DamageCause record that pairs a cause type
 * with a name and an extra attribute, all set only in the constructor. Enemy.DamageHp reads Type
 * and Attribute to decide whether a hit starts a blast or a division.
 */
namespace InGame
{
	/// <summary>ダメージの原因の種類。</summary>
	public enum CauseType
	{
		Enemy = 0,
		Hunger = 1,
		Poison = 2,
		Trap = 3,
		PlayerItemThrowing = 4,
		PlayerDirectAttack = 5,
		ItemPotion = 6,
		ItemArrow = 7,
		ItemCrystal = 8,
		ItemFood = 9,
		ItemGold = 10,
		ItemMagic = 11,
		ItemRing = 12,
		ItemShield = 13,
		ItemWand = 14,
		ItemWeapon = 15,
	}

	/// <summary>ダメージの原因の付帯情報。</summary>
	public enum CauseAttribute
	{
		None = 0,
		/// <summary>罠のダメージを特性で吸収した。</summary>
		TrapAbsorbed = 1,
		/// <summary>このダメージで倒れた敵は爆発しない。</summary>
		DisallowEnemyBlast = 2,
	}

	/// <summary>キャラクターが倒れた原因。</summary>
	public enum DieCauseType
	{
		/// <summary>プレイヤーに倒された。</summary>
		Player = 0,
		/// <summary>プレイヤー以外 (敵など) に倒された。</summary>
		Others = 1,
		/// <summary>変化などでシステムが消した。</summary>
		System = 2,
		/// <summary>自爆した。</summary>
		Destruct = 3,
	}

	/// <summary>ダメージの原因 (プレイヤーの死因になります)。</summary>
	public class DamageCause
	{
		/// <summary>
		/// Uses CauseAttribute.None as the attribute.
		/// </summary>
		public DamageCause(CauseType type, string name)
			: this(type, name, CauseAttribute.None)
		{
		}

		public DamageCause(CauseType type, string name, CauseAttribute attribute)
		{
			Type = type;
			// A null name is stored as an empty string, so Name and ToString never see null.
			Name = name ?? string.Empty;
			Attribute = attribute;
		}

		/// <summary>原因の種類。</summary>
		public CauseType Type { get; private set; }

		/// <summary>原因の名前 (敵の名前、道具の名前、罠の名前など)。</summary>
		public string Name { get; private set; }

		/// <summary>付帯情報。</summary>
		public CauseAttribute Attribute { get; private set; }

		public override string ToString()
		{
			// Enum values format by member name, so a Trap cause prints as "Trap:" followed by its
			// name.
			return string.Format("{0}:{1}", Type, Name);
		}
	}
}
