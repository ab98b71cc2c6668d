/*
 * Picks up the item at the player's feet; the work happens in OnFinished, after the base finish
 * step, by handing the field item to TakeFieldItem.
 */
namespace InGame
{
    public class ActPlayerTakeFootItem : ActPlayerBase
    {
        FieldItemContentModel _fieldItem;

        public ActPlayerTakeFootItem(Player player, FieldItemContentModel fieldItem) : base(player)
        {
            _fieldItem = fieldItem;
        }

        public override void OnFinished(MainSystem sys)
        {
            base.OnFinished(sys);
            TakeFieldItem(_fieldItem, sys);
        }

        public override PlayerActRecord ToPlayerActRecord() => new PlayerActRecord(PlayerActType.TakeFootItem, Player.Dir);
    }
}
