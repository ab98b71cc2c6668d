/*
 * Builds alias names for unidentified item types once, in the constructor, and serves them by
 * master Id. Items are grouped by category in master-Id order, and each group gets its own shuffle
 * of the alias words from the given random. Words are then handed out in that order. Categories
 * without a format keep their master name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrateVo.DotRike;
using WelneLio.Randoms;

namespace InGame
{
	/// <summary>
	/// 未識別のアイテムの仮の名前 (「赤い」の薬 など)。ダンジョンの乱数の種で、種類ごとに違う言葉を割り当てます
	/// (同じ種なら中断から再開しても同じ名前になります)。
	/// </summary>
	public class AliasMaker
	{
		readonly Dictionary<int, string> _aliases = new Dictionary<int, string>();

		public AliasMaker(IEnumerable<ItemMaster> itemMasters, AliasMaster aliasMaster, RandomBase random)
		{
			// A null master or alias list gives no words, and empty entries are dropped.
			var words = aliasMaster?.Aliases?.Where(e => !string.IsNullOrEmpty(e)).ToArray() ?? new string[0];

			// カテゴリーごとに言葉を並べ替えて、マスター ID の順に割り当てる
			var groups = (itemMasters ?? Enumerable.Empty<ItemMaster>())
				.Where(e => GetFormat(e.Type) != null)
				.OrderBy(e => e.Id)
				.GroupBy(e => e.Type)
				.OrderBy(e => (int)e.Key);
			// GroupBy keeps the Id order inside each group and the groups are sorted by category
			// value, so the same masters draw from the random in the same order.
			foreach (var group in groups)
			{
				// Each category draws a fresh shuffle, so the same word can appear in two
				// categories.
				var shuffled = Shuffle(words, random);
				var index = 0;
				foreach (var itemMaster in group)
				{
					_aliases[itemMaster.Id] = string.Format(GetFormat(itemMaster.Type), GetWord(shuffled, index));
					index++;
				}
			}
		}

		/// <summary>アイテムの仮の名前。仮の名前の種類でないアイテムはマスターの名前 (強さや呪いを隠した名前) です。</summary>
		public string GetAlias(ItemMaster itemMaster)
		{
			string alias;
			if (_aliases.TryGetValue(itemMaster.Id, out alias))
			{
				return alias;
			}
			return itemMaster.Name;
		}

		static string GetFormat(ItemCategoryType type)
		{
			switch (type)
			{
				case ItemCategoryType.Potion:
					return TermDefinition.DungeonPage.AliasOfPotionFormat;
				case ItemCategoryType.Magic:
					return TermDefinition.DungeonPage.AliasOfMagicFormat;
				case ItemCategoryType.Wand:
					return TermDefinition.DungeonPage.AliasOfWandFormat;
				case ItemCategoryType.Accessory:
					return TermDefinition.DungeonPage.AliasOfAccessoryFormat;
				default:
					return null;
			}
		}

		/// <summary>言葉が足りなければ番号を付けて使い回します。</summary>
		static string GetWord(string[] words, int index)
		{
			if (words.Length == 0)
			{
				// With no words at all, the name is the unidentified term plus index + 1, so the
				// first item gets 1.
				return TermDefinition.Common.Unidentified + (index + 1);
			}
			// With words A, B and C, index 1 gives B, and index 4 gives B again in round 1, so the
			// name is B2.
			var word = words[index % words.Length];
			var round = index / words.Length;
			return round == 0 ? word : word + (round + 1);
		}

		static string[] Shuffle(string[] words, RandomBase random)
		{
			var result = (string[])words.Clone();
			for (int i = result.Length - 1; i > 0; i--)
			{
				// A Fisher–Yates shuffle on a copy: each group draws one number per position, from
				// the last position down to 1.
				var j = random.Next(i + 1);
				var tmp = result[i];
				result[i] = result[j];
				result[j] = tmp;
			}
			return result;
		}
	}
}
