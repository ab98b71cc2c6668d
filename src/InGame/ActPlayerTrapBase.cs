/*
 * Base for trap-triggered player acts; it requires a non-null trap and counts zero consumed acts.
 */
namespace InGame
{
    public abstract class ActPlayerTrapBase : ActPlayerBase
    {
        public ActPlayerTrapBase(Player player, FieldTrap fieldTrap) : base(player)
        {
            Assert.IsNotNull(fieldTrap);
            FieldTrap = fieldTrap;
        }

        public FieldTrap FieldTrap { get; private set; }
        public override int ConsumptionActCount => 0;
    }
}
