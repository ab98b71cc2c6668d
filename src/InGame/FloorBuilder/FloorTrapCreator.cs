/*
 * Builds a placed FieldTrap from a trap master id and a location, looks the master up through
 * MasterGetter, and returns null when no master matches the id.
 */
using InGame;
using BrateVo.DotRike;

namespace InGame.FloorBuilder
{
    public class FloorTrapCreator
    {
        private readonly MasterGetter _masterGetter;

        public FloorTrapCreator(MasterGetter masterGetter)
        {
            _masterGetter = masterGetter;
        }


        public FieldTrap CreateOrNull(int masterId, Loc loc)
        {
            TrapMaster master = _masterGetter.FindTrapMaster(masterId);
            if (master != null)
            {
                return FieldTrapFactory.Create(master, loc);
            }
            return null;
        }
    }
}
