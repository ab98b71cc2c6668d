/*
 * Builds the list of characters a dungeon allows, then tracks which one is selected while
 * remembering the one chosen when the dialog opened. The constructor filters the masters through
 * ToContentModels and finds the starting index from the requested character id. It fixes that
 * entry as the base and publishes the base/selected pair. SelectNextCharacter and
 * SelectPrevCharacter move the index and publish the pair again, and updates to the
 * unlocked-character collection re-raise the pair's notification so bound views refresh.
 */
using System.ComponentModel;
using WelneLio.ComponentModel;
using WelneLio.Inventories;
using System.Collections.Generic;
using System.Linq;
using System;

namespace BrateVo.DotRike.Pages.Home
{
    public class CharacterSelectionDialogModel : DisposeOnDetachingBindableBase
    {
        /// <summary>
        /// Shared event-args instances, reused by every ContentModels and BaseAndSelectedContent
        /// change notification.
        /// </summary>
        private static readonly PropertyChangedEventArgs ContentModelsProperty = new PropertyChangedEventArgs("ContentModels");
        private static readonly PropertyChangedEventArgs BaseAndSelectedContentProperty = new PropertyChangedEventArgs("BaseAndSelectedContent");

        /// <summary>
        /// Backing storage for both notifying properties; _value is a mutable field, so SetProperty
        /// can take refs to its members.
        /// </summary>
        private struct NotifyRecord
        {
            public CharacterSelectionContentModel[] ContentModels;
            public Tuple<CharacterSelectionContentModel, CharacterSelectionContentModel> BaseAndSelectedContent;
        }

        private NotifyRecord _value;

        private DungeonMaster _dungeonMaster;

        private Game.Children.ItemModel _itemModel;

        /// <summary>
        /// Position in ContentModels of the character currently shown; starts at 0 and stays there
        /// if the requested id is not in the list.
        /// </summary>
        private int _selectedIndex;

        /// <summary>
        /// The character selected when the dialog opened; it stays the first item of
        /// BaseAndSelectedContent while the selection moves.
        /// </summary>
        private CharacterSelectionContentModel _baseCharacter;

        public CharacterSelectionDialogModel(
            MasterRepository masters,
            Game.Children.CharacterModel characterModel,
            Game.Children.ItemModel itemModel,
            Game.Children.DungeonModel dungeonModel,
            int dungeonMasterId,
            int characterMasterId)
        {
            // _dungeonMaster must be set before ToContentModels runs, because its filter reads the
            // approved ids.
            _dungeonMaster = masters.GetDungeon(dungeonMasterId);
            _itemModel = itemModel;

            // ToArray runs the deferred query once, so array positions match the indices handed to
            // each content model.
            ContentModels = ToContentModels(masters.Characters, characterModel, masters.DramaSettingMaster).ToArray();

            // If no entry matches characterMasterId, _selectedIndex keeps 0 and the first entry
            // becomes the base; this needs at least one content model.
            var selectedCharacter = ContentModels.FirstOrDefault(x => x.Master.Id == characterMasterId);
            if (selectedCharacter != null)
            {
                _selectedIndex = selectedCharacter.Index;
            }
            _baseCharacter = ContentModels[_selectedIndex];

            OnSelectedCharacterChanged();

            // Raises the notification without building a new tuple, so bindings re-read the same
            // pair whenever ItemUpdated emits.
            Disposables.Add(characterModel.UnlockedCharacterIds.ItemUpdated()
                .Subscribe(_ => OnPropertyChanged("BaseAndSelectedContent")));
        }

        public CharacterSelectionContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }

        public Tuple<CharacterSelectionContentModel, CharacterSelectionContentModel> BaseAndSelectedContent
        {
            get { return _value.BaseAndSelectedContent; }
            set { SetProperty(ref _value.BaseAndSelectedContent, value, BaseAndSelectedContentProperty); }
        }

        public Item EquipedWeapon
        {
            get { return _itemModel.EquippedWeapon; }
        }

        public Item EquipedShield
        {
            get { return _itemModel.EquippedShield; }
        }

        public bool CanSelectNext
        {
            // True while another entry follows: with 3 models, index 1 gives 2 < 3 (true) and
            // index 2 gives 3 < 3 (false).
            get{ return (_selectedIndex + 1 < ContentModels.Length); }
        }

        public bool CanSelectPrev
        {
            get { return (_selectedIndex > 0); }
        }

        private IEnumerable<CharacterSelectionContentModel> ToContentModels(
             IEnumerable<CharacterMaster> characterMasters,
            Game.Children.CharacterModel characterModel,
            GameSettingMasterDrama drama)
        {
            // A null ApprovedCharacterIds means no restriction; otherwise only masters whose Id
            // appears in it are kept, in characterMasters order. The index i counts positions in
            // the filtered sequence, not in the full master list.
            var masters = _dungeonMaster.ApprovedCharacterIds != null
                ? characterMasters.Where(x => _dungeonMaster.ApprovedCharacterIds.Any(y => x.Id == y))
                    : characterMasters;
            return masters.Select((x, i) => new CharacterSelectionContentModel(i, x, characterModel, drama));
        }

        public void SelectNextCharacter()
        {
            // A move past either end is ignored and raises no notification.
            if (!CanSelectNext) return;

            _selectedIndex++;
            OnSelectedCharacterChanged();
        }

        public void SelectPrevCharacter()
        {
            if (!CanSelectPrev) return;

            _selectedIndex--;
            OnSelectedCharacterChanged();
        }

        private void OnSelectedCharacterChanged()
        {
            // An index past the end publishes the base with a null selection and skips the
            // CanSelect notifications.
            if (_selectedIndex >= ContentModels.Length)
            {
                BaseAndSelectedContent = Tuple.Create(_baseCharacter, (CharacterSelectionContentModel) null);
                return;
            }
            BaseAndSelectedContent = Tuple.Create(_baseCharacter, ContentModels[_selectedIndex]);
            // CanSelectNext and CanSelectPrev are computed from _selectedIndex, so they are
            // announced again after every in-range change.
            OnPropertyChanged("CanSelectNext");
            OnPropertyChanged("CanSelectPrev");
        }
    }
}
