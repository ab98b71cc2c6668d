/*
 * Maps each StatusType to its log label from TermDefinition.DungeonPage. Sleep and DeepSleep share
 * the deep-sleep label, and RevealEnemy uses the Light label. Any type not listed returns
 * string.Empty, for example ItemDropProbabilityBonus and ExpBonus.
 */
using BrateVo.DotRike;

namespace InGame
{
	/// <summary>状態の表示名 (ダンジョンのログに出す名前)。</summary>
	public static class StatusTypeDisplayNameExtensions
	{
		/// <summary>状態の表示名。ログに出さない状態は空文字列です。</summary>
		public static string GetDisplayName(this StatusType statusType)
		{
			switch (statusType)
			{
				case StatusType.Blindness: return TermDefinition.DungeonPage.StatusType_Blindness;
				case StatusType.Confusion: return TermDefinition.DungeonPage.StatusType_Confusion;
				// Sleep falls through to DeepSleep, so both show the same label in the log.
				case StatusType.Sleep:
				case StatusType.DeepSleep: return TermDefinition.DungeonPage.StatusType_DeepSleep;
				case StatusType.DefenseUp: return TermDefinition.DungeonPage.StatusType_DefenseUp;
				case StatusType.DoubleSpeed: return TermDefinition.DungeonPage.StatusType_DoubleSpeed;
				case StatusType.Eyewash: return TermDefinition.DungeonPage.StatusType_Eyewash;
				case StatusType.HalfSpeed: return TermDefinition.DungeonPage.StatusType_HalfSpeed;
				case StatusType.Invincible: return TermDefinition.DungeonPage.StatusType_Invincible;
				case StatusType.RevealEnemy: return TermDefinition.DungeonPage.StatusType_Light;
				case StatusType.OffenseUp: return TermDefinition.DungeonPage.StatusType_OffenseUp;
				case StatusType.PersistentPoison: return TermDefinition.DungeonPage.StatusType_PersistentPoison;
				case StatusType.Seal: return TermDefinition.DungeonPage.StatusType_Seal;
				case StatusType.Stealth: return TermDefinition.DungeonPage.StatusType_Stealth;
				// Callers can compare the result with string.Empty to skip statuses that are not
				// logged.
				default: return string.Empty;
			}
		}
	}
}
