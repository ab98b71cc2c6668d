/*
 * Holds the option menu setting record: an id and an array of OptionMenu items, registered with
 * TypeRepository as a merged child under GameSettingMasterType.OptionMenu. Index 0 is the id and
 * index 1 is the item array. The object accessor handles both, and the number accessor handles
 * only the id. This class does not implement IDependent<MasterRepository>, so no repository is
 * attached to it or passed on to its items.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GameSettingMasterOptionMenu : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
    {
        public override GameSettingMasterType Discriminator => GameSettingMasterType.OptionMenu;
         public OptionMenu[] Items { get; set; }

        /// <summary>
        /// Initializes a new instance of this class with member variables.
        /// </summary>
        public GameSettingMasterOptionMenu(int id = 0, OptionMenu[] items = null)
            : base(0)
        {
            this.Id = id;
            Items = items;
        }


        /// <summary>
        /// A static constructor to set type information. (Automatically set.)
        /// </summary>
        static GameSettingMasterOptionMenu()
        {
            // The field indexes must match the switch cases below. The factory leaves Items null
            // and Id 0.
            TypeRepository.Register(typeof(GameSettingMasterOptionMenu), new MergedChildTypeInfo(typeof(GameSettingMasterOptionMenu), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(OptionMenu[]), "items", 1, false) }, -334910333, () => new GameSettingMasterOptionMenu(), (int)GameSettingMasterType.OptionMenu));
        }

        #region IRecordAccessor members


        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                // The array is returned as is, with no copy, so a caller that changes its elements
                // changes this record.
                case 1: return Items;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // Items is not numeric, so every index except 0 returns default(Number).
                case 0: return this.Id;
            }
            return default(Number);
        }

        /// <summary>
        /// Index 1 accepts null, since a reference cast of null succeeds. Index 0 throws unless
        /// given a boxed int.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (int)value;
                    break;
                case 1:
                    Items = (OptionMenu[])value;
                    break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (int)value;
                    break;
            }
        }

        #endregion

    }
}
