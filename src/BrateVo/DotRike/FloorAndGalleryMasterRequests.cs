/*
 * Defines request and response records for fetching fixed floor, floor enemy, floor item, floor,
 * floor setting, floor trap and gallery master data. Each record holds one field at index 0: an
 * option on requests and a master array on responses. Each static constructor registers the type's
 * field layout, an integer key and a factory with TypeRepository, so code working from the
 * registry can build an empty instance and fill it through the explicit IRecordAccessor.Set. The
 * number accessors hold no data. Every response except GetFixedFloorMastersResponse also
 * implements IDependent<MasterRepository>, keeping the repository and passing it on to its master
 * array.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Request record for fixed floor masters, with one object field, the option, at index 0 and no
    /// numeric fields.
    /// </summary>
    public class GetFixedFloorMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Carried as field 0. The registry names it "option" in lower case while the property is
        /// Option, so the registered name and the C# name differ.
        /// </summary>
        public GetMastersOption Option { get; set; }

        /// <summary>
        /// The option may be omitted. The registered factory also calls this constructor with null,
        /// leaving Set to fill the field afterwards.
        /// </summary>
        public GetFixedFloorMastersRequest(GetMastersOption option = default(GetMastersOption)) 
        {
            this.Option = option;
        }
    
        /// <summary>
        /// The static constructor runs before the first instance is made or a static member is
        /// used, so the type is not in TypeRepository until then. The field array lists one entry,
        /// "option" at index 0, which must match the case used by Get and Set.
        /// </summary>
        static GetFixedFloorMastersRequest()
        {
            TypeRepository.Register(typeof(GetFixedFloorMastersRequest), new ComplexTypeInfo(typeof(GetFixedFloorMastersRequest), new[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
            }, -689718793, () => new GetFixedFloorMastersRequest(null)));
        }

        /// <summary>
        /// Index 0 is the only field. Any other index returns null rather than throwing, so a
        /// caller cannot tell an unknown index from an unset option.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Option;
                default:
                    return null;
            }
        }

        /// <summary>
        /// No field is numeric. Index 0 and every other index return default(Number), so the option
        /// can only be read through Get.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// The cast at index 0 throws InvalidCastException for a value of another type and stores
        /// null as null. Other indices match no case and are ignored without error.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Option = (GetMastersOption)value;
                    return;
            }
        }

        /// <summary>
        /// The switch has only a default case, so every index returns without changing the record.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }
    }

    /// <summary>
    /// Response record for fixed floor masters, with its array at index 0. Unlike the other
    /// responses here, it does not implement IDependent&lt;MasterRepository&gt;, so it stores no
    /// repository and passes none to its masters.
    /// </summary>
    public class GetFixedFloorMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Field 0, registered as "masters". It may be null when the record comes from the factory
        /// or the parameterless constructor.
        /// </summary>
        public FixedFloorMaster[] Masters { get; set; }

        public GetFixedFloorMastersResponse(FixedFloorMaster[] masters = default(FixedFloorMaster[])) 
        {
            this.Masters = masters;
        }
    
        /// <summary>
        /// Registers the single array field and a factory that makes an instance with a null array,
        /// which Set at index 0 replaces.
        /// </summary>
        static GetFixedFloorMastersResponse()
        {
            TypeRepository.Register(typeof(GetFixedFloorMastersResponse), new ComplexTypeInfo(typeof(GetFixedFloorMastersResponse), new[]
            {
                new RecordFieldInfo(typeof(FixedFloorMaster[]), "masters", 0, false),
            }, -1400753885, () => new GetFixedFloorMastersResponse(null)));
        }

        /// <summary>
        /// Returns the array reference itself. Any index other than 0 returns null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Masters;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The array is not numeric, so index 0 and all other indices return default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Casting to FixedFloorMaster[] accepts null and a matching array. Any other object throws
        /// InvalidCastException, and indices other than 0 are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Masters = (FixedFloorMaster[])value;
                    return;
            }
        }

        /// <summary>
        /// Has no cases, so numeric writes to any index do nothing.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }
    }

    /// <summary>
    /// Request for floor enemy masters, laid out like the fixed floor request, with its option
    /// alone at index 0.
    /// </summary>
    public class GetFloorEnemyMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetFloorEnemyMastersRequest(GetMastersOption option = default(GetMastersOption)) 
        {
            this.Option = option;
        }
    
        /// <summary>
        /// Registers "option" at index 0 under this type's own integer key and a factory that
        /// passes a null option.
        /// </summary>
        static GetFloorEnemyMastersRequest()
        {
            TypeRepository.Register(typeof(GetFloorEnemyMastersRequest), new ComplexTypeInfo(typeof(GetFloorEnemyMastersRequest), new[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
            }, -1620313417, () => new GetFloorEnemyMastersRequest(null)));
        }

        /// <summary>
        /// Only index 0 maps to Option. Every other index returns null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Option;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns default(Number) for every index because the record has no numeric field.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Stores the cast value at index 0 and ignores other indices.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Option = (GetMastersOption)value;
                    return;
            }
        }

        /// <summary>
        /// No index is handled, so this always returns without changes.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }
    }

    /// <summary>
    /// Floor enemy response. Besides its array at index 0, it stores a MasterRepository and hands
    /// it to the enemy masters when SetRepository is called.
    /// </summary>
    public class GetFloorEnemyMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until IDependent&lt;MasterRepository&gt;.SetRepository runs. The constructor and
        /// the registered factory both leave it unset.
        /// </summary>
        protected MasterRepository _masters;
        /// <summary>
        /// Field 0. SetRepository passes the repository to the array only if it is non-null when
        /// SetRepository is called.
        /// </summary>
        public FloorEnemyMaster[] Masters { get; set; }

        public GetFloorEnemyMastersResponse(FloorEnemyMaster[] masters = default(FloorEnemyMaster[])) 
        {
            this.Masters = masters;
        }
    
        /// <summary>
        /// Registers the array field and a factory whose instance has neither masters nor
        /// repository until Set and SetRepository are called.
        /// </summary>
        static GetFloorEnemyMastersResponse()
        {
            TypeRepository.Register(typeof(GetFloorEnemyMastersResponse), new ComplexTypeInfo(typeof(GetFloorEnemyMastersResponse), new[]
            {
                new RecordFieldInfo(typeof(FloorEnemyMaster[]), "masters", 0, false),
            }, 737492563, () => new GetFloorEnemyMastersResponse(null)));
        }

        /// <summary>
        /// Returns the current array reference for index 0 and null for any other index.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Masters;
                default:
                    return null;
            }
        }

        /// <summary>
        /// No numeric data, so every index yields default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Replacing the array here does not pass it the stored repository. SetRepository has to be
        /// called again for the new array to receive it.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Masters = (FloorEnemyMaster[])value;
                    return;
            }
        }

        /// <summary>
        /// Numeric writes are ignored for every index.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }


        /// <summary>
        /// This property has no access modifier, so it is private and only gives this class a read
        /// of _masters, which is null before SetRepository.
        /// </summary>
        MasterRepository MasterRepository
        {
            get
            {
                return _masters;
            }
        }

        /// <summary>
        /// Stores the repository first and then forwards it to the current array. A repository
        /// passed later replaces the earlier one.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            // Skips forwarding when no array is set yet, for example on an instance just made by
            // the registered factory.
            if (Masters != null)
            {
                Masters.SetRepository(repository);
            }
        }
    }

    /// <summary>
    /// Request for floor item masters, again with a single option at index 0 and no numeric fields.
    /// </summary>
    public class GetFloorItemMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetFloorItemMastersRequest(GetMastersOption option = default(GetMastersOption)) 
        {
            this.Option = option;
        }
    
        /// <summary>
        /// Registers the option field under this type's own key. The factory passes null, so Set at
        /// index 0 supplies the option.
        /// </summary>
        static GetFloorItemMastersRequest()
        {
            TypeRepository.Register(typeof(GetFloorItemMastersRequest), new ComplexTypeInfo(typeof(GetFloorItemMastersRequest), new[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
            }, 1823494248, () => new GetFloorItemMastersRequest(null)));
        }

        /// <summary>
        /// Returns Option for index 0 and null for any other index.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Option;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Every index gives default(Number). The option is reachable only through Get.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// A value that is not a GetMastersOption throws at the cast. Indices other than 0 are
        /// ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Option = (GetMastersOption)value;
                    return;
            }
        }

        /// <summary>
        /// Does nothing for any index.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }
    }

    /// <summary>
    /// Floor item response. It stores the MasterRepository and passes it on to its FloorItemMaster
    /// array in the same order as the enemy response.
    /// </summary>
    public class GetFloorItemMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Stays null until SetRepository is called.
        /// </summary>
        protected MasterRepository _masters;
        public FloorItemMaster[] Masters { get; set; }

        public GetFloorItemMastersResponse(FloorItemMaster[] masters = default(FloorItemMaster[])) 
        {
            this.Masters = masters;
        }
    
        /// <summary>
        /// The factory gives an instance with a null array, so SetRepository on it only stores the
        /// repository.
        /// </summary>
        static GetFloorItemMastersResponse()
        {
            TypeRepository.Register(typeof(GetFloorItemMastersResponse), new ComplexTypeInfo(typeof(GetFloorItemMastersResponse), new[]
            {
                new RecordFieldInfo(typeof(FloorItemMaster[]), "masters", 0, false),
            }, 1432611211, () => new GetFloorItemMastersResponse(null)));
        }

        /// <summary>
        /// Index 0 returns the array and any other index returns null.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Masters;
                default:
                    return null;
            }
        }

        /// <summary>
        /// No numeric field exists, so default(Number) is returned for all indices.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// An array assigned here after SetRepository does not receive the repository unless
        /// SetRepository runs again.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Masters = (FloorItemMaster[])value;
                    return;
            }
        }

        /// <summary>
        /// Ignores every numeric write.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }


        /// <summary>
        /// Private read of the stored repository, null until SetRepository.
        /// </summary>
        MasterRepository MasterRepository
        {
            get
            {
                return _masters;
            }
        }

        /// <summary>
        /// Keeps the repository, then forwards it to the array when one is present.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (Masters != null)
            {
                Masters.SetRepository(repository);
            }
        }
    }

    /// <summary>
    /// Request for floor masters, with the option at index 0.
    /// </summary>
    public class GetFloorMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetFloorMastersRequest(GetMastersOption option = default(GetMastersOption)) 
        {
            this.Option = option;
        }
    
        /// <summary>
        /// Registers "option" at index 0 with this type's key and a factory that passes null.
        /// </summary>
        static GetFloorMastersRequest()
        {
            TypeRepository.Register(typeof(GetFloorMastersRequest), new ComplexTypeInfo(typeof(GetFloorMastersRequest), new[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
            }, 1160231385, () => new GetFloorMastersRequest(null)));
        }

        /// <summary>
        /// Returns Option for index 0 and null for any other index.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Option;
                default:
                    return null;
            }
        }

        /// <summary>
        /// default(Number) for every index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Casts and stores at index 0. Other indices fall through without effect.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Option = (GetMastersOption)value;
                    return;
            }
        }

        /// <summary>
        /// No-op for all indices.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }
    }

    /// <summary>
    /// Floor response with a FloorMaster array. The repository it receives through IDependent is
    /// stored and passed to the array.
    /// </summary>
    public class GetFloorMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository.
        /// </summary>
        protected MasterRepository _masters;
        public FloorMaster[] Masters { get; set; }

        public GetFloorMastersResponse(FloorMaster[] masters = default(FloorMaster[])) 
        {
            this.Masters = masters;
        }
    
        /// <summary>
        /// Registers the array field. The factory's instance starts with no array and no
        /// repository.
        /// </summary>
        static GetFloorMastersResponse()
        {
            TypeRepository.Register(typeof(GetFloorMastersResponse), new ComplexTypeInfo(typeof(GetFloorMastersResponse), new[]
            {
                new RecordFieldInfo(typeof(FloorMaster[]), "masters", 0, false),
            }, -1453545845, () => new GetFloorMastersResponse(null)));
        }

        /// <summary>
        /// Returns the array for index 0 and null for other indices.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Masters;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Always default(Number), since no field is numeric.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Does not pass the stored repository on to the new array.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Masters = (FloorMaster[])value;
                    return;
            }
        }

        /// <summary>
        /// Ignores all numeric writes.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }


        /// <summary>
        /// Private accessor for _masters.
        /// </summary>
        MasterRepository MasterRepository
        {
            get
            {
                return _masters;
            }
        }

        /// <summary>
        /// Stores before forwarding, so _masters is set even when the array is null.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (Masters != null)
            {
                Masters.SetRepository(repository);
            }
        }
    }

    /// <summary>
    /// Request for floor setting masters, with the option at index 0.
    /// </summary>
    public class GetFloorSettingMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetFloorSettingMastersRequest(GetMastersOption option = default(GetMastersOption)) 
        {
            this.Option = option;
        }
    
        /// <summary>
        /// Registers the option layout under this type's key with a null-option factory.
        /// </summary>
        static GetFloorSettingMastersRequest()
        {
            TypeRepository.Register(typeof(GetFloorSettingMastersRequest), new ComplexTypeInfo(typeof(GetFloorSettingMastersRequest), new[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
            }, 939144299, () => new GetFloorSettingMastersRequest(null)));
        }

        /// <summary>
        /// Returns Option for index 0 and null otherwise.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Option;
                default:
                    return null;
            }
        }

        /// <summary>
        /// default(Number) for any index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Throws on a value of the wrong type and ignores other indices.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Option = (GetMastersOption)value;
                    return;
            }
        }

        /// <summary>
        /// No-op for every index.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }
    }

    /// <summary>
    /// Floor setting response. It stores the repository and forwards it to the FloorSettingMaster
    /// array.
    /// </summary>
    public class GetFloorSettingMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository.
        /// </summary>
        protected MasterRepository _masters;
        public FloorSettingMaster[] Masters { get; set; }

        public GetFloorSettingMastersResponse(FloorSettingMaster[] masters = default(FloorSettingMaster[])) 
        {
            this.Masters = masters;
        }
    
        /// <summary>
        /// Registers the array field. The factory instance begins with a null array.
        /// </summary>
        static GetFloorSettingMastersResponse()
        {
            TypeRepository.Register(typeof(GetFloorSettingMastersResponse), new ComplexTypeInfo(typeof(GetFloorSettingMastersResponse), new[]
            {
                new RecordFieldInfo(typeof(FloorSettingMaster[]), "masters", 0, false),
            }, -688202621, () => new GetFloorSettingMastersResponse(null)));
        }

        /// <summary>
        /// Returns the array for index 0 and null otherwise.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Masters;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns default(Number) for every index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// The repository is not reapplied to an array set here.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Masters = (FloorSettingMaster[])value;
                    return;
            }
        }

        /// <summary>
        /// Ignores numeric writes.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }


        /// <summary>
        /// Private access to the stored repository.
        /// </summary>
        MasterRepository MasterRepository
        {
            get
            {
                return _masters;
            }
        }

        /// <summary>
        /// Stores the repository, then forwards it to a non-null array.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (Masters != null)
            {
                Masters.SetRepository(repository);
            }
        }
    }

    /// <summary>
    /// Request for floor trap masters, with the option at index 0.
    /// </summary>
    public class GetFloorTrapMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetFloorTrapMastersRequest(GetMastersOption option = default(GetMastersOption)) 
        {
            this.Option = option;
        }
    
        /// <summary>
        /// Registers the option field with this type's key and a null-option factory.
        /// </summary>
        static GetFloorTrapMastersRequest()
        {
            TypeRepository.Register(typeof(GetFloorTrapMastersRequest), new ComplexTypeInfo(typeof(GetFloorTrapMastersRequest), new[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
            }, -1938884092, () => new GetFloorTrapMastersRequest(null)));
        }

        /// <summary>
        /// Returns Option for index 0 and null for any other index.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Option;
                default:
                    return null;
            }
        }

        /// <summary>
        /// No numeric field, so the result is always default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Casts and stores at index 0, ignoring other indices.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Option = (GetMastersOption)value;
                    return;
            }
        }

        /// <summary>
        /// Does nothing for any index.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }
    }

    /// <summary>
    /// Floor trap response, keeping the repository and forwarding it to its FloorTrapMaster array.
    /// </summary>
    public class GetFloorTrapMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository.
        /// </summary>
        protected MasterRepository _masters;
        public FloorTrapMaster[] Masters { get; set; }

        public GetFloorTrapMastersResponse(FloorTrapMaster[] masters = default(FloorTrapMaster[])) 
        {
            this.Masters = masters;
        }
    
        /// <summary>
        /// Registers the array field. The factory builds an instance with a null array.
        /// </summary>
        static GetFloorTrapMastersResponse()
        {
            TypeRepository.Register(typeof(GetFloorTrapMastersResponse), new ComplexTypeInfo(typeof(GetFloorTrapMastersResponse), new[]
            {
                new RecordFieldInfo(typeof(FloorTrapMaster[]), "masters", 0, false),
            }, -1801034293, () => new GetFloorTrapMastersResponse(null)));
        }

        /// <summary>
        /// Returns the array for index 0 and null otherwise.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Masters;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns default(Number) for all indices.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Does not pass the repository to a newly assigned array.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Masters = (FloorTrapMaster[])value;
                    return;
            }
        }

        /// <summary>
        /// Numeric writes have no effect.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }


        /// <summary>
        /// Private read of _masters.
        /// </summary>
        MasterRepository MasterRepository
        {
            get
            {
                return _masters;
            }
        }

        /// <summary>
        /// Stores the repository, then forwards it to the array if the array is set.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (Masters != null)
            {
                Masters.SetRepository(repository);
            }
        }
    }

    /// <summary>
    /// Request for gallery masters, with the option at index 0. It is laid out like the other
    /// requests.
    /// </summary>
    public class GetGalleryMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetGalleryMastersRequest(GetMastersOption option = default(GetMastersOption)) 
        {
            this.Option = option;
        }
    
        /// <summary>
        /// Registers the option layout under this type's own key with a factory passing null.
        /// </summary>
        static GetGalleryMastersRequest()
        {
            TypeRepository.Register(typeof(GetGalleryMastersRequest), new ComplexTypeInfo(typeof(GetGalleryMastersRequest), new[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false),
            }, -598136703, () => new GetGalleryMastersRequest(null)));
        }

        /// <summary>
        /// Returns Option for index 0 and null for any other index.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return Option;
                default:
                    return null;
            }
        }

        /// <summary>
        /// default(Number) for every index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return default(Number);
                default:
                    return default(Number);
            }
        }

        /// <summary>
        /// Stores the cast option at index 0. Other indices are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    this.Option = (GetMastersOption)value;
                    return;
            }
        }

        /// <summary>
        /// Returns without changes for every index.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                    default:
                        return;
            }
        }
    }

}
