/*
 * Maps a status effect to the ability that blocks it, for the seven statuses listed. Any other
 * status returns null, which callers must treat as no ability guarding against it.
 */
namespace BrateVo.DotRike
{
  public static class StatusTypeExtensions
  {
    public static AbilityType? ToGuardAbilityType(this StatusType type)
    {
      switch (type)
      {
        case StatusType.Blindness:
          return AbilityType.NoEffectStatusBlindness;
        case StatusType.DeepSleep:
          return AbilityType.NoEffectStatusDeepSleep;
        case StatusType.Confusion:
          return AbilityType.NoEffectStatusConfusion;
        case StatusType.DoubleSpeed:
          return AbilityType.NoEffectStatusDoubleSpeed;
        case StatusType.HalfSpeed:
          return AbilityType.NoEffectStatusHalfSpeed;
        case StatusType.Seal:
          return AbilityType.NoEffectStatusSeal;
        case StatusType.PersistentPoison:
          return AbilityType.NoEffectPoison;
      }

      return null;
    }
  }
}
