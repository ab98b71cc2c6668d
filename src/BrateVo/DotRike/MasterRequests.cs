/*
 * Data records for request and response messages, each holding its fields as properties and
 * registering its field layout with TypeRepository from a static constructor. Code working through
 * the interfaces can create an empty instance with the registered factory, fill it with
 * IRecordAccessor.Set and read it back with Get, using the index given in each RecordFieldInfo.
 * Fields registered with the flag set to true (here just the ClientPlatformType ones) can also be
 * read and written as Number through IRecordNumberAccessor. Every other index returns
 * default(Number) and is ignored by SetNumber. The four master requests share GetMastersOption as
 * their one field, and GetShopMastersResponse also passes a MasterRepository on to its ShopMaster
 * entries.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Option record holding a version and a language code, used as the one field of the master
    /// request types below; both strings may be null, and the registered factory builds it that
    /// way.
    /// </summary>
    public class GetMastersOption : IRecordAccessor, IRecordNumberAccessor
    {
        public string Version { get; set; }

        public string LanguageCode { get; set; }

        public GetMastersOption(string version = null, string languageCode = null)
        {
            Version = version;
            LanguageCode = languageCode;
        }

        /// <summary>
        /// A static constructor runs once, before the first instance is built or a static member is
        /// used, so this layout is registered with TypeRepository by the time any GetMastersOption
        /// exists.
        /// </summary>
        static GetMastersOption()
        {
            // The index in each RecordFieldInfo is the same index that Get and Set switch on, so
            // adding or reordering a field means changing both places together; the lambda builds
            // an empty instance with both strings null.
            TypeRepository.Register(typeof(GetMastersOption), new ComplexTypeInfo(typeof(GetMastersOption), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(string), "version", 0, false),
                new RecordFieldInfo(typeof(string), "language_code", 1, false)
            }, 8734191, () => new GetMastersOption(null, null), null));
        }

        /// <summary>
        /// Maps a field index to a property value: 0 gives Version and 1 gives LanguageCode. Any
        /// other index, negatives included, yields null rather than throwing, so a null result does
        /// not tell whether the index exists.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return Version;
                case 1:
                    return LanguageCode;
            }
            return null;
        }

        /// <summary>
        /// Neither field is numeric, so every index returns default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        /// <summary>
        /// Writes by index with a direct cast, so a value of another type throws
        /// InvalidCastException. Null is accepted for these string fields, and unknown indexes are
        /// ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    Version = (string)value;
                    break;
                case 1:
                    LanguageCode = (string)value;
                    break;
            }
        }

        /// <summary>
        /// Empty because no field of this record is flagged numeric; calls change nothing.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
    
    /// <summary>
    /// Single-field response holding a MasterVersion; index 0 is its only slot, matching the one
    /// RecordFieldInfo registered below.
    /// </summary>
    public class GetMasterVersionResponse : IRecordAccessor, IRecordNumberAccessor
    {
        public MasterVersion MasterVersion { get; set; }

        public GetMasterVersionResponse(MasterVersion masterVersion = null)
        {
            MasterVersion = masterVersion;
        }

        static GetMasterVersionResponse()
        {
            TypeRepository.Register(typeof(GetMasterVersionResponse), new ComplexTypeInfo(typeof(GetMasterVersionResponse), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(MasterVersion), "master_version", 0, false)
            }, -187129197, () => new GetMasterVersionResponse(null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            if (index == 0) return MasterVersion;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            // Any index other than 0 returns early, so stray writes leave MasterVersion untouched;
            // a value that is neither a MasterVersion nor null throws on the cast.
            if (index != 0) return;
            MasterVersion = (MasterVersion)value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
    
    /// <summary>
    /// Request wrapping a GetMastersOption at index 0; the product, shop and term definition
    /// requests repeat this shape and differ only in their type and registered values.
    /// </summary>
    public class GetPlayerExpMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetPlayerExpMastersRequest(GetMastersOption option = null)
        {
            Option = option;
        }

        static GetPlayerExpMastersRequest()
        {
            TypeRepository.Register(typeof(GetPlayerExpMastersRequest), new ComplexTypeInfo(typeof(GetPlayerExpMastersRequest), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false)
            }, 14261843, () => new GetPlayerExpMastersRequest(null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            if (index == 0) return Option;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            Option = (GetMastersOption)value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
    
    /// <summary>
    /// Response carrying a PlayerExpMaster array at index 0. Set stores the array reference it is
    /// given, and null is a valid value that both the constructor default and the registered
    /// factory use.
    /// </summary>
    public class GetPlayerExpMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {
        public PlayerExpMaster[] Masters { get; set; }

        public GetPlayerExpMastersResponse(PlayerExpMaster[] masters = null)
        {
            Masters = masters;
        }

        static GetPlayerExpMastersResponse()
        {
            TypeRepository.Register(typeof(GetPlayerExpMastersResponse), new ComplexTypeInfo(typeof(GetPlayerExpMastersResponse), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(PlayerExpMaster[]), "masters", 0, false)
            }, -788100085, () => new GetPlayerExpMastersResponse(null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            if (index == 0) return Masters;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            Masters = (PlayerExpMaster[])value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
    
    /// <summary>
    /// Same layout as GetPlayerExpMastersRequest: one GetMastersOption at index 0, with its own
    /// TypeRepository registration.
    /// </summary>
    public class GetProductMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetProductMastersRequest(GetMastersOption option = null)
        {
            Option = option;
        }

        static GetProductMastersRequest()
        {
            TypeRepository.Register(typeof(GetProductMastersRequest), new ComplexTypeInfo(typeof(GetProductMastersRequest), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false)
            }, -2036697254, () => new GetProductMastersRequest(null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            if (index == 0) return Option;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            Option = (GetMastersOption)value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
    
    /// <summary>
    /// Holds ProductMaster entries at index 0. Unlike GetShopMastersResponse it takes no
    /// repository, so its entries receive nothing from this record.
    /// </summary>
    public class GetProductMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {
        public ProductMaster[] Masters { get; set; }

        public GetProductMastersResponse(ProductMaster[] masters = null)
        {
            Masters = masters;
        }

        static GetProductMastersResponse()
        {
            TypeRepository.Register(typeof(GetProductMastersResponse), new ComplexTypeInfo(typeof(GetProductMastersResponse), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(ProductMaster[]), "masters", 0, false)
            }, 1506441323, () => new GetProductMastersResponse(null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            if (index == 0) return Masters;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            Masters = (ProductMaster[])value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
    
    /// <summary>
    /// Request with one enum field, ClientPlatform. It is registered with the flag set to true and
    /// is the only field of this record that is also exposed through IRecordNumberAccessor.
    /// </summary>
    public class GetResourceSettingRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public ClientPlatformType ClientPlatform { get; set; }

        /// <summary>
        /// Defaults to default(ClientPlatformType), the enum value whose underlying value is 0,
        /// which is also what the registered factory passes.
        /// </summary>
        public GetResourceSettingRequest(ClientPlatformType clientPlatform = default(ClientPlatformType))
        {
            ClientPlatform = clientPlatform;
        }

        static GetResourceSettingRequest()
        {
            TypeRepository.Register(typeof(GetResourceSettingRequest), new ComplexTypeInfo(typeof(GetResourceSettingRequest), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(ClientPlatformType), "client_platform", 0, true)
            }, -152788009, () => new GetResourceSettingRequest(default(ClientPlatformType)), null));
        }

        object IRecordAccessor.Get(int index)
        {
            // Returns the enum boxed as object, so readers on this path get a ClientPlatformType
            // rather than a Number.
            if (index == 0) return ClientPlatform;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            // Converts through int. For example, an enum member whose underlying value is 2 comes
            // back as (Number)2, while any other index gives default(Number).
            if (index == 0) return (Number)(int)ClientPlatform;
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            // Unboxing cast: null throws NullReferenceException and an unrelated boxed type throws
            // InvalidCastException, leaving ClientPlatform unchanged.
            ClientPlatform = (ClientPlatformType)value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            if (index != 0) return;
            // Reverses GetNumber by casting the Number to int and then to the enum, so a Number
            // holding 2 sets underlying value 2. An enum cast does not check that a member with
            // that value is defined.
            ClientPlatform = (ClientPlatformType)(int)value;
        }
    }
    
    /// <summary>
    /// Response with three fields at indexes 0 to 2: the asset root URL string, a ResourceInfo
    /// array, and the update time kept as a string. All three may be null.
    /// </summary>
    public class GetResourceSettingResponse : IRecordAccessor, IRecordNumberAccessor
    {
        public string AssetRootUrl { get; set; }

        public ResourceInfo[] Resources { get; set; }

        public string ResourcesUpdateTime { get; set; }

        public GetResourceSettingResponse(string assetRootUrl = null, ResourceInfo[] resources = null, string resourcesUpdateTime = null)
        {
            AssetRootUrl = assetRootUrl;
            Resources = resources;
            ResourcesUpdateTime = resourcesUpdateTime;
        }

        static GetResourceSettingResponse()
        {
            TypeRepository.Register(typeof(GetResourceSettingResponse), new ComplexTypeInfo(typeof(GetResourceSettingResponse), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(string), "asset_root_url", 0, false),
                new RecordFieldInfo(typeof(ResourceInfo[]), "resources", 1, false),
                new RecordFieldInfo(typeof(string), "resources_update_time", 2, false)
            }, -1517190568, () => new GetResourceSettingResponse(null, null, null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return AssetRootUrl;
                case 1:
                    return Resources;
                case 2:
                    return ResourcesUpdateTime;
                // Indexes outside 0 to 2 return null, the same result as an unset field.
                default:
                    return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        /// <summary>
        /// Each case casts to its own field's type, so a value for index 1 must be a ResourceInfo
        /// array or null; no case touches the other fields.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    AssetRootUrl = (string)value;
                    break;
                case 1:
                    Resources = (ResourceInfo[])value;
                    break;
                case 2:
                    ResourcesUpdateTime = (string)value;
                    break;
            }
        }

        /// <summary>
        /// Nothing here is flagged numeric, so every call is ignored.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
    
    /// <summary>
    /// Request with a version string at index 0 and the platform enum at index 1. Only index 1 is
    /// numeric, so the number accessors check for 1 rather than 0.
    /// </summary>
    public class GetServerUrlRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public string ClientVersion { get; set; }

        public ClientPlatformType ClientPlatform { get; set; }

        public GetServerUrlRequest(string clientVersion = null, ClientPlatformType clientPlatform = default(ClientPlatformType))
        {
            ClientVersion = clientVersion;
            ClientPlatform = clientPlatform;
        }

        static GetServerUrlRequest()
        {
            // client_platform holds index 1 with the numeric flag, and the index checks in Get,
            // Set, GetNumber and SetNumber all depend on that position.
            TypeRepository.Register(typeof(GetServerUrlRequest), new ComplexTypeInfo(typeof(GetServerUrlRequest), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(string), "client_version", 0, false),
                new RecordFieldInfo(typeof(ClientPlatformType), "client_platform", 1, true)
            }, -820803265, () => new GetServerUrlRequest(null, default(ClientPlatformType)), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0:
                    return ClientVersion;
                case 1:
                    return ClientPlatform;
            }
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            // Index 0 is a string with no numeric form, so it falls through to default(Number)
            // like any unknown index.
            if (index == 1) return (Number)(int)ClientPlatform;
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0:
                    ClientVersion = (string)value;
                    break;
                case 1:
                    ClientPlatform = (ClientPlatformType)value;
                    break;
            }
        }

        /// <summary>
        /// Writes the platform only for index 1, converting the Number to int and then to the enum;
        /// index 0 is never set this way.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            if (index != 1) return;
            ClientPlatform = (ClientPlatformType)(int)value;
        }
    }
    
    /// <summary>
    /// One-string response holding the server URL at index 0, null by default.
    /// </summary>
    public class GetServerUrlResponse : IRecordAccessor, IRecordNumberAccessor
    {
        public string ServerUrl { get; set; }

        public GetServerUrlResponse(string serverUrl = null)
        {
            ServerUrl = serverUrl;
        }

        static GetServerUrlResponse()
        {
            TypeRepository.Register(typeof(GetServerUrlResponse), new ComplexTypeInfo(typeof(GetServerUrlResponse), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(string), "server_url", 0, false)
            }, -1629467652, () => new GetServerUrlResponse(null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            if (index == 0) return ServerUrl;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            ServerUrl = (string)value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
    
    /// <summary>
    /// Shop variant of the option-wrapping request, with GetMastersOption at index 0.
    /// </summary>
    public class GetShopMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetShopMastersRequest(GetMastersOption option = null)
        {
            Option = option;
        }

        static GetShopMastersRequest()
        {
            TypeRepository.Register(typeof(GetShopMastersRequest), new ComplexTypeInfo(typeof(GetShopMastersRequest), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false)
            }, 1983882693, () => new GetShopMastersRequest(null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            if (index == 0) return Option;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            Option = (GetMastersOption)value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
    
    /// <summary>
    /// Response holding ShopMaster entries that also accepts a MasterRepository through IDependent
    /// and hands it on to those entries.
    /// </summary>
    public class GetShopMastersResponse : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs; because it is protected, derived types can read it too.
        /// </summary>
        protected MasterRepository _masters;

        public ShopMaster[] Masters { get; set; }

        public GetShopMastersResponse(ShopMaster[] masters = null)
        {
            Masters = masters;
        }

        static GetShopMastersResponse()
        {
            TypeRepository.Register(typeof(GetShopMastersResponse), new ComplexTypeInfo(typeof(GetShopMastersResponse), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(ShopMaster[]), "masters", 0, false)
            }, -1796808149, () => new GetShopMastersResponse(null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            if (index == 0) return Masters;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            Masters = (ShopMaster[])value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }

        /// <summary>
        /// Read-only view of _masters, returning null before SetRepository is called.
        /// </summary>
        private MasterRepository MasterRepository
        {
            get { return _masters; }
        }

        /// <summary>
        /// Stores the repository first, then forwards it to the current Masters array through
        /// DependentExtensions.SetRepository, skipping a null array. Entries assigned later through
        /// Masters or Set do not get the repository, so call this after the array is in place.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            if (Masters != null) DependentExtensions.SetRepository<ShopMaster, MasterRepository>(Masters, repository);
        }
    }
    
    /// <summary>
    /// Term definition variant of the request, again with GetMastersOption at index 0 and a factory
    /// that leaves it null.
    /// </summary>
    public class GetTermDefinitionMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        public GetMastersOption Option { get; set; }

        public GetTermDefinitionMastersRequest(GetMastersOption option = null)
        {
            Option = option;
        }

        static GetTermDefinitionMastersRequest()
        {
            TypeRepository.Register(typeof(GetTermDefinitionMastersRequest), new ComplexTypeInfo(typeof(GetTermDefinitionMastersRequest), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(GetMastersOption), "option", 0, false)
            }, -773292054, () => new GetTermDefinitionMastersRequest(null), null));
        }

        object IRecordAccessor.Get(int index)
        {
            if (index == 0) return Option;
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            if (index != 0) return;
            Option = (GetMastersOption)value;
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
        }
    }
}
