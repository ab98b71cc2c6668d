using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
	/// <summary>
	/// 転送の魔石: 自動帰還が発動してダンジョンから脱出する。Value1 で持ち帰るもの (0: すべて、1: 装備品だけ、2: 武器と盾だけ) を決めます。
	/// </summary>
	public class SkillAutoEscapeDungeon : SkillBase
	{
		private bool _isEscape;
		private SkillEscapeDungeonType _escapeType;

		public SkillAutoEscapeDungeon(Skill skill, SkillOwner skillOwner)
			: base(skill, skillOwner)
		{
		}

		public override bool IsEscape { get { return _isEscape; } }

		public override SkillEscapeDungeonType EscapeType { get { return _escapeType; } }

		public override IEnumerator Use(CharacterBase sender, MainSystem sys)
		{
			// Only the player can escape. Any other sender gets "not working" and IsEscape stays
			// false.
			if (!(sender is Player))
			{
				yield return LogNotWorking(sys);
				yield break;
			}

			// These fields are stored on the instance and read through IsEscape and EscapeType
			// after Use.
			_isEscape = true;
			switch (Value1)
			{
				case 1:
					_escapeType = SkillEscapeDungeonType.BackVillage;
					break;
				case 2:
					_escapeType = SkillEscapeDungeonType.Explode;
					break;
				// Any Value1 other than 1 or 2, including 0 and negatives, means EscapeDungeon.
				default:
					_escapeType = SkillEscapeDungeonType.EscapeDungeon;
					break;
			}

			sys.Message(string.Format(TermDefinition.DungeonPage.UseAutoEscapeItemFormat, Owner.ToDamageCause().Name));
			sys.Play(SoundEffects.EffectAutoEscapeDungeon);
			yield return sender.EffectExit(sys);
		}
	}
}
