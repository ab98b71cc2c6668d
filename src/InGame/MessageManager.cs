/*
 * Builds the dungeon's player-facing text, feeds it to the message window and keeps a bounded
 * history. Static helpers wrap names and numbers in Unity rich-text color tags and map status
 * types to display terms. The instance methods pick a format string from TermDefinition for each
 * game event and pass the result to Enqueue. Enqueue is the single path to both the view and the
 * history, so every message is split into two-line chunks the same way. The view may be null, in
 * which case text still goes to the history.
 */
using System;
using System.Collections.Generic;
using BrateVo.DotRike;
using BrateVo.DotRike.Pages.Dungeon;

namespace InGame
{
	/// <summary>
	/// ダンジョンのメッセージ。文を組み立て、メッセージ窓 (DungeonMessageView) に2行ずつ流し、履歴に残します。
	/// </summary>
	public class MessageManager
	{
		/// <summary>履歴に残すメッセージの数</summary>
		public const int HistoryMaxCount = 100;

		/// <summary>
		/// Rich-text hex colors used by the Message* helpers and IdentifyItem for item names,
		/// healing amounts, positive values, status names and system text.
		/// </summary>
		private const string ItemNameColor = "#ffe87a";
		private const string HealColor = "#7aff7a";
		private const string PositiveColor = "#7ad0ff";
		private const string StatusColor = "#ff9a5a";
		private const string SystemColor = "#ff6565";

		private readonly DungeonMessageView _view;
		/// <summary>
		/// Each entry is one chunk of one or two lines, exactly as sent to the window, so
		/// HistoryMaxCount limits chunks rather than whole messages.
		/// </summary>
		private readonly List<string[]> _history = new List<string[]>();

		public MessageManager(DungeonMessageView view)
		{
			_view = view;
		}

		//-------------------------------------------------------------------------
		// 文字の飾り

		public static string MessageItemName(DungeonItem item)
		{
			return Colored(item.DisplayName, ItemNameColor);
		}

		public static string MessageHeal(int value)
		{
			return Colored(value.ToString(), HealColor);
		}

		public static string MessagePositive(int value)
		{
			return Colored(value.ToString(), PositiveColor);
		}

		public static string MessageStatus(StatusType statusType)
		{
			return Colored(StatusName(statusType), StatusColor);
		}

		public static string MessageSystem(string message)
		{
			return Colored(message, SystemColor);
		}

		private static string Colored(string text, string color)
		{
			// Wraps text in a Unity rich-text color tag of the form <color=...>text</color>.
			return "<color=" + color + ">" + text + "</color>";
		}

		/// <summary>状態の表示名</summary>
		public static string StatusName(StatusType statusType)
		{
			switch (statusType)
			{
				case StatusType.Blindness: return TermDefinition.DungeonPage.StatusType_Blindness;
				case StatusType.Confusion: return TermDefinition.DungeonPage.StatusType_Confusion;
				case StatusType.DeepSleep: return TermDefinition.DungeonPage.StatusType_DeepSleep;
				case StatusType.LightSleep:
				case StatusType.Sleep: return TermDefinition.DungeonPage.StatusType_DeepSleep;
				case StatusType.DefenseUp: return TermDefinition.DungeonPage.StatusType_DefenseUp;
				case StatusType.DoubleSpeed: return TermDefinition.DungeonPage.StatusType_DoubleSpeed;
				case StatusType.Eyewash: return TermDefinition.DungeonPage.StatusType_Eyewash;
				case StatusType.HalfSpeed: return TermDefinition.DungeonPage.StatusType_HalfSpeed;
				case StatusType.Invincible: return TermDefinition.DungeonPage.StatusType_Invincible;
				case StatusType.OffenseUp: return TermDefinition.DungeonPage.StatusType_OffenseUp;
				case StatusType.PersistentPoison: return TermDefinition.DungeonPage.StatusType_PersistentPoison;
				case StatusType.Seal: return TermDefinition.DungeonPage.StatusType_Seal;
				case StatusType.Stealth: return TermDefinition.DungeonPage.StatusType_Stealth;
				case StatusType.RevealEnemy: return TermDefinition.DungeonPage.StatusType_Light;
				// Any status type without a case falls back to the enum member's name.
				default: return statusType.ToString();
			}
		}

		//-------------------------------------------------------------------------
		// 窓と履歴

		/// <summary>まだ窓に出ていないメッセージがある</summary>
		public bool HasNextMessage
		{
			// Returns false when there is no view, so callers never wait on a missing window.
			get { return _view != null && _view.HasNextMessage; }
		}

		/// <summary>これまでのメッセージ (古い順)</summary>
		public IEnumerable<string[]> History
		{
			get { return _history; }
		}

		/// <summary>メッセージを流す。改行で区切り、2行ずつ窓に送る</summary>
		public void Enqueue(string text)
		{
			// Null or empty text adds nothing to either the window or the history.
			if (string.IsNullOrEmpty(text))
			{
				return;
			}
			// CRLF is normalized first, so Windows line breaks don't leave a stray carriage return
			// at the end of each line.
			var lines = text.Replace("\r\n", "\n").Split('\n');
			for (int i = 0; i < lines.Length; i += 2)
			{
				// Lines are paired in order: five lines give the chunks [0,1], [2,3] and a final
				// single-line [4].
				var chunk = i + 1 < lines.Length ? new[] { lines[i], lines[i + 1] } : new[] { lines[i] };
				_view?.Enqueue(chunk);
				_history.Add(chunk);
			}
			// Trimming runs after all chunks are added and drops the oldest entries first, so one
			// long message can push out several older entries in a single call.
			while (_history.Count > HistoryMaxCount)
			{
				_history.RemoveAt(0);
			}
		}

		//-------------------------------------------------------------------------
		// 定型文

		/// <summary>target が damage のダメージを受けた</summary>
		public void Damage(CharacterBase target, int damage)
		{
			// The no-damage message needs both zero or negative damage and invincibility. Zero
			// damage on a target that isn't invincible still uses the damage format, showing 0.
			if (damage <= 0 && target.IsStatus(StatusType.Invincible))
			{
				Enqueue(string.Format(TermDefinition.DungeonPage.NoDamageFromMessageFormat, target.Name));
				return;
			}
			Enqueue(string.Format(TermDefinition.DungeonPage.TakeDamegeMessageFormat, target.Name, damage));
		}

		/// <summary>敵を倒した (exp が 0 なら経験値なし)</summary>
		public void DieEnemy(CharacterBase target, int exp)
		{
			// A positive exp selects the format that shows the amount; zero or negative exp uses
			// the format without it.
			if (exp > 0)
			{
				Enqueue(string.Format(TermDefinition.DungeonPage.DefeatMonsterMessageFormat, target.Name, exp));
			}
			else
			{
				Enqueue(string.Format(TermDefinition.DungeonPage.DefeatMonsterNoExpMessageFormat, target.Name));
			}
		}

		public void PickUpItem(DungeonItem item)
		{
			// Gold shows its Value; any other item shows its colored display name.
			if (item.IsGold)
			{
				Enqueue(string.Format(TermDefinition.DungeonPage.PickUpGoldFormat, item.Value));
			}
			else
			{
				Enqueue(string.Format(TermDefinition.DungeonPage.PickUpItemFormat, MessageItemName(item)));
			}
		}

		/// <summary>oldName のアイテムは item だった</summary>
		public void IdentifyItem(string oldName, DungeonItem item)
		{
			Enqueue(string.Format(TermDefinition.DungeonPage.IdentifyMessageFormat, oldName, MessageItemName(item)));
		}

		public void IdentifyItem(string oldName, string newName)
		{
			// Takes a name that is already resolved and colors it the same way MessageItemName
			// does, for cases where there is no DungeonItem.
			Enqueue(string.Format(TermDefinition.DungeonPage.IdentifyMessageFormat, oldName, Colored(newName, ItemNameColor)));
		}

		public void EquipItem(DungeonItem item, EquipResult result)
		{
			var name = MessageItemName(item);
			// Results without a case produce no message.
			switch (result)
			{
				case EquipResult.Equipped:
					Enqueue(string.Format(TermDefinition.DungeonPage.EquipFormat, name));
					break;
				case EquipResult.EquippedCursed:
					Enqueue(string.Format(TermDefinition.DungeonPage.EquipCursedFormat, name));
					break;
				case EquipResult.Removed:
					Enqueue(string.Format(TermDefinition.DungeonPage.UnequipFormat, name));
					break;
				case EquipResult.CannotRemoveForCursed:
					Enqueue(TermDefinition.DungeonPage.CanNotRemoveEquipmentBecauseCursed);
					break;
			}
		}

		public void UseItem(DungeonItem item)
		{
			var name = MessageItemName(item);
			string format;
			switch (item.Type)
			{
				case ItemCategoryType.Food: format = TermDefinition.DungeonPage.UseFoodFormat; break;
				case ItemCategoryType.Magic: format = TermDefinition.DungeonPage.UseMagicFormat; break;
				case ItemCategoryType.Potion: format = TermDefinition.DungeonPage.UsePotionFormat; break;
				case ItemCategoryType.Wand: format = TermDefinition.DungeonPage.UseWandFormat; break;
				// Any category not listed, not only gold, uses the gold format.
				default: format = TermDefinition.DungeonPage.UseGoldFormat; break;
			}
			Enqueue(string.Format(format, name));
		}

		public void ThrowItem(DungeonItem item)
		{
			Enqueue(string.Format(TermDefinition.DungeonPage.PlayerThrowItemFormat, MessageItemName(item)));
		}

		/// <summary>呪われた装備は投げたり置いたりできない</summary>
		public void CursedEquipmentItemAction()
		{
			Enqueue(TermDefinition.DungeonPage.CanNotRemoveEquipmentBecauseCursed);
		}

		public void RecoverStatus(StatusType statusType)
		{
			Enqueue(string.Format(TermDefinition.DungeonPage.RecoverStatusMessageFormat, MessageStatus(statusType)));
		}

		public void HalveHp(CharacterBase target)
		{
			Enqueue(string.Format(TermDefinition.DungeonPage.HalveHpMessageFormat, target.Name));
		}

		/// <summary>食べたあとの満腹度で文を変える</summary>
		public void EatFood(int satiety)
		{
			// Satiety of 100 or above picks the filled text; for example, 99 gives the increase
			// text.
			Enqueue(satiety >= 100 ? TermDefinition.DungeonPage.SatietyFilled : TermDefinition.DungeonPage.SatietyUp);
		}

		public void RemoveCurse(string itemName)
		{
			Enqueue(string.Format(TermDefinition.DungeonPage.RemoveCurseMessageFormat, itemName));
		}

		public void SwapHp(CharacterBase a, CharacterBase b)
		{
			Enqueue(string.Format(TermDefinition.DungeonPage.SwapHpMessageFormat, a.Name, b.Name));
		}

		public void Steal(CharacterBase target, DungeonItem item)
		{
			Enqueue(string.Format(TermDefinition.DungeonPage.SkillStealItemFormat, target.Name, MessageItemName(item)));
		}

		public void PersistentPoison(CharacterBase target, int damage)
		{
			Enqueue(string.Format(TermDefinition.DungeonPage.PersistentPoisonMessageFormat, target.Name, damage));
		}

		/// <summary>target の HP が value 回復した</summary>
		public void Cure(CharacterBase target, int value)
		{
			// Only the healed amount is colored; the target name stays plain.
			Enqueue(string.Format(TermDefinition.DungeonPage.SkillHpUpFormat, target.Name, MessageHeal(value)));
		}
	}
}
