/*
 * Holds one expedition character as a two-field record: its kind and an optional character master
 * id. The fields are exposed by index to the serialization layer. The static constructor registers
 * the field layout with TypeRepository, along with a factory that builds an empty instance. The
 * four accessor methods map indices 0 and 1 to the properties. SetRepository supplies the master
 * repository that the CharacterMaster property resolves the id against.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// ツアーに出るキャラクター
    /// </summary>
    public class ExpeditionCharacter : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public ExpeditionCharacterType CharacterType { get; set; }
        public int? CharacterMasterId { get; set; }

        public ExpeditionCharacter(ExpeditionCharacterType characterType = default(ExpeditionCharacterType), int? characterMasterId = default(int?))
        {
            CharacterType = characterType;
            CharacterMasterId = characterMasterId;
        }

        static ExpeditionCharacter()
        {
            // The boolean flag is true for both fields, which matches the fact that GetNumber and
            // SetNumber handle both indices.
            TypeRepository.Register(typeof(ExpeditionCharacter), new ComplexTypeInfo(typeof(ExpeditionCharacter), new RecordFieldInfo[] { new RecordFieldInfo(typeof(ExpeditionCharacterType), "character_type", 0, true), new RecordFieldInfo(typeof(int?), "character_master_id", 1, true) }, -1897894851, () => new ExpeditionCharacter()));
        }

        #region IRecordAccessor Impl

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return CharacterType;
                case 1: return CharacterMasterId;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (int)CharacterType;
                case 1: return CharacterMasterId;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: CharacterType = (ExpeditionCharacterType)value; break;
                case 1: CharacterMasterId = (int?)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // The int is converted to the enum without checking that it is a declared member,
                // so any integer is stored as is.
                case 0: CharacterType = (ExpeditionCharacterType)(int)value; break;
                case 1: CharacterMasterId = (int?)value; break;
            }
        }
        #endregion

        private MasterRepository _masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// The lookup runs on every read and nothing is cached. If this is read before
        /// SetRepository, _masters is still null and the read throws NullReferenceException.
        /// </summary>
        public CharacterMaster CharacterMaster => _masters.GetCharacter(CharacterMasterId);
    }
}
