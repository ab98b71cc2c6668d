/*
 * Creates floor item models, optionally marking them discovered at once.
 */
namespace InGame
{
  public static class FieldItemFactory
  {
    public static FieldItemContentModel Create(DungeonItem dungeonItem, Loc loc)
    {
      return new FieldItemContentModel(dungeonItem, loc);
    }

    /// <summary>
    /// マップ作成時専用
    /// </summary>
    public static FieldItemContentModel CreateWithDiscovered(DungeonItem dungeonItem, Loc loc,
      bool isPlayerBlind)
    {
      var fieldItem = Create(dungeonItem, loc);
      // The item is visible right away unless the player is blind, in which case only IsDiscovered
      // is set.
      fieldItem.OnDiscovered(isPlayerBlind);
      return fieldItem;
    }
  }
}
