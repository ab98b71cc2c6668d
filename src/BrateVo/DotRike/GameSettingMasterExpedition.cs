/*
 * Holds one expedition setting record, made of a ticket master array and two integer limits, and
 * lets callers reach each field by property or by numeric index. The static constructor registers
 * the type with TypeRepository as a merged child under GameSettingMasterType.Expedition. That
 * registration lists each field's name and index and gives a factory that builds an empty
 * instance. The IRecordAccessor and IRecordNumberAccessor methods read and write fields through
 * those same indexes, and the number accessor covers only the integer fields. SetRepository
 * attaches a MasterRepository to the record and also passes it on to the ticket array.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class GameSettingMasterExpedition : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// The registration below casts this same enum value to int, so the two must name the same
        /// member.
        /// </summary>
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Expedition;
         public ExpeditionTicketMaster[] ExpeditionTicketMasters { get; set; }

         public int ExpeditionTicketPurchaseUpperLimit { get; set; }

         public int CompleteInstantlyLimit { get; set; }

        /// <summary>
        /// Initializes a new instance of this class with member variables.
        /// </summary>
        public GameSettingMasterExpedition(int id = 0, ExpeditionTicketMaster[] expeditionTicketMasters = null, int expeditionTicketPurchaseUpperLimit = 0, int completeInstantlyLimit = 0)
            : base(0)
        {
            // The base constructor gets 0, and Id is then overwritten with the argument.
            this.Id = id;
            ExpeditionTicketMasters = expeditionTicketMasters;
            ExpeditionTicketPurchaseUpperLimit = expeditionTicketPurchaseUpperLimit;
            CompleteInstantlyLimit = completeInstantlyLimit;
        }


        /// <summary>
        /// A static constructor to set type information. (Automatically set.)
        /// </summary>
        static GameSettingMasterExpedition()
        {
            // The indexes 0 to 3 here must match the switch cases in Get, Set, GetNumber and
            // SetNumber. The final flag is true for exactly the fields that the number accessor
            // handles. The factory uses every constructor default, so a fresh record has Id 0, a
            // null ticket array and both limits at 0.
            TypeRepository.Register(typeof(GameSettingMasterExpedition), new MergedChildTypeInfo(typeof(GameSettingMasterExpedition), new RecordFieldInfo[] { new RecordFieldInfo(typeof(int), "id", 0, true), new RecordFieldInfo(typeof(ExpeditionTicketMaster[]), "expedition_ticket_masters", 1, false), new RecordFieldInfo(typeof(int), "expedition_ticket_purchase_upper_limit", 2, true), new RecordFieldInfo(typeof(int), "complete_instantly_limit", 3, true) }, -438433884, () => new GameSettingMasterExpedition(), (int)GameSettingMasterType.Expedition));
        }

        #region IRecordAccessor members


        /// <summary>
        /// Integers come back boxed; an index outside 0 to 3 returns null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return ExpeditionTicketMasters;
                case 2: return ExpeditionTicketPurchaseUpperLimit;
                case 3: return CompleteInstantlyLimit;
            }
            return null;
        }

        /// <summary>
        /// Index 1 is the array, which has no numeric form, so it falls through to default(Number)
        /// along with unknown indexes.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 2: return ExpeditionTicketPurchaseUpperLimit;
                case 3: return CompleteInstantlyLimit;
            }
            return default(Number);
        }

        /// <summary>
        /// Unboxing is direct, so a value that is not a boxed int, including null, throws for
        /// indexes 0, 2 and 3. Any other index is ignored without error.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Id = (int)value;
                    break;
                case 1:
                    ExpeditionTicketMasters = (ExpeditionTicketMaster[])value;
                    break;
                case 2:
                    ExpeditionTicketPurchaseUpperLimit = (int)value;
                    break;
                case 3:
                    CompleteInstantlyLimit = (int)value;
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
                case 2:
                    ExpeditionTicketPurchaseUpperLimit = (int)value;
                    break;
                case 3:
                    CompleteInstantlyLimit = (int)value;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// The null check skips the ticket array when it was never set, as happens with the
        /// registered factory.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (ExpeditionTicketMasters != null) ExpeditionTicketMasters.SetRepository(repository);
        }
    }
}
