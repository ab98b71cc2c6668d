/*
 * Looks up a character's animation indices on its animation root once, at construction. A
 * directional set is kept only when its eight indices, "_0" to "_7", are consecutive, so callers
 * can add a direction offset to the stored south index. Single animations store whatever index
 * their one name returns.
 */
namespace InGame
{
	/// <summary>
	/// キャラクターの SpriteStudio アニメーションの番号。方向のあるアニメーションは南 (S) の番号で、
	/// そこから S, SW, W, NW, N, NE, E, SE の順に 8 つ並びます (名前は "walk_0" … "walk_7")。
	/// 見つからないアニメーションは -1 です。
	/// </summary>
	public class SSCharacterParam
	{
		const int DirectionCount = 8;

		public SSCharacterParam(Script_SpriteStudio_Root root)
		{
			Assert.IsNotNull(root);

			Walk = FindDirectional(root, "walk");
			Attack = FindDirectional(root, "attack");
			SlashAttack = FindDirectional(root, "slashattack");
			Skill = FindDirectional(root, "skill");
			Damage = FindDirectional(root, "damage");
			Kamae = FindDirectional(root, "kamae");
			Shoot = FindDirectional(root, "shoot");

			// Stored as returned, with no check and no fallback.
			Eat = root.IndexGetAnimation("eat_0");
			Drink = root.IndexGetAnimation("drink_0");
			Read = root.IndexGetAnimation("read_0");
			Sleep = root.IndexGetAnimation("sleep_0");
			Die0 = root.IndexGetAnimation("die_0");
			Die1 = root.IndexGetAnimation("die_1");
			Summon0 = root.IndexGetAnimation("summon_0");
			Summon1 = root.IndexGetAnimation("summon_1");
			Joy0 = root.IndexGetAnimation("joy_0");
			Joy1 = root.IndexGetAnimation("joy_1");
			Exit = root.IndexGetAnimation("exit_0");
			Trip = root.IndexGetAnimation("trip_0");
			Scratch = root.IndexGetAnimation("scratch_0");
			Yawn = root.IndexGetAnimation("yawn_0");
		}

		// 8 方向 (南の番号)
		public int Walk { get; private set; }
		public int Attack { get; private set; }
		public int SlashAttack { get; private set; }
		public int Skill { get; private set; }
		public int Damage { get; private set; }
		public int Kamae { get; private set; }
		public int Shoot { get; private set; }

		// 方向なし
		public int Eat { get; private set; }
		public int Drink { get; private set; }
		public int Read { get; private set; }
		public int Sleep { get; private set; }
		public int Die0 { get; private set; }
		public int Die1 { get; private set; }
		public int Summon0 { get; private set; }
		public int Summon1 { get; private set; }
		public int Joy0 { get; private set; }
		public int Joy1 { get; private set; }
		public int Exit { get; private set; }
		public int Trip { get; private set; }
		public int Scratch { get; private set; }
		public int Yawn { get; private set; }

		/// <summary>"name_0" … "name_7" が順に並んでいれば "name_0" の番号、そうでなければ -1。</summary>
		static int FindDirectional(Script_SpriteStudio_Root root, string name)
		{
			// The south index is the base. If it is missing, the whole directional set is missing.
			var south = root.IndexGetAnimation(name + "_0");
			if (south < 0)
			{
				return -1;
			}
			for (int i = 1; i < DirectionCount; i++)
			{
				// For example, walk_0 at 12 needs walk_1 to walk_7 at 13 to 19. Any gap or
				// reordering makes the whole set -1.
				if (root.IndexGetAnimation(name + "_" + i) != south + i)
				{
					return -1;
				}
			}
			return south;
		}
	}
}
