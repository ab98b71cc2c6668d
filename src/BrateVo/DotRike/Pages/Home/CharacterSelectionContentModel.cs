/*
 * Wraps one character master for the selection dialog. Index, master, paid unlock condition and
 * portrait path are fixed at construction. Name, description, image id and ability are read from
 * the master on each access. IsUnLockd asks the character model each time, so it reflects unlocks
 * made after construction.
 */
using System.Linq;
using WelneLio.ComponentModel;
using BrateVo.DotRike.Game.Children;

namespace BrateVo.DotRike.Pages.Home
{
    public class CharacterSelectionContentModel : DisposeOnDetachingBindableBase
    {
        private readonly CharacterModel _characterModel;
        
        public CharacterSelectionContentModel(int index, CharacterMaster master, CharacterModel characterModel, GameSettingMasterDrama drama)
        {
            Index = index;
            _characterModel = characterModel;
            Master = master;
            Paid = Master.GetUnlockConditionPaid();
            // Portrait path chosen for the given drama setting, prefixed with "Drama/".
            ActorPath = "Drama/" + Master.Actor.GetPortraitPath(drama);
        }

        public int Index { get; private set; }
        public CharacterMaster Master { get; private set; }
        public UnlockConditionPaid Paid { get; private set; }
        public string ActorPath { get; private set; }

        public int ImageId
        {
            get { return Master.ImageId; }
        }

        public string CharacterName
        {
            get { return Master.Name; }
        }

        public string Description
        {
            get { return Master.Description; }
        }

        public bool IsUnLockd
        {
            get { return _characterModel.IsUnlocked(Master.Id); }
        }

        public Ability Ability
        {
            // The first listed ability, or null when the master has no list or an empty one.
            get { return Master.Abilities != null ? Master.Abilities.FirstOrDefault() : null; }
        }
    }
}
