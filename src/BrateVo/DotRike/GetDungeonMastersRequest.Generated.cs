/*
 * Defines a request record that holds one GetMastersOption and exposes it to the GeneratedCommon
 * reflection layer by field index. The static constructor registers the "option" field and a
 * parameterless factory with TypeRepository. The explicit IRecordAccessor members then let callers
 * read and write field 0 generically. Because the record has no numeric field, the number
 * accessors return defaults and ignore writes.
 */
using System.Reactive;
using System.Reactive.Disposables;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using BrateVo.DotRike;

namespace BrateVo.DotRike
{
    public partial class GetDungeonMastersRequest : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public global::BrateVo.DotRike.GetMastersOption Option { get; set; }
    
        /// <summary>
        /// Defaulting option to null lets the factory construct an instance without arguments.
        /// </summary>
        public GetDungeonMastersRequest(global::BrateVo.DotRike.GetMastersOption option = null)
        {
            this.Option = option;
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static GetDungeonMastersRequest()
        {
            // Index 0 here must agree with the case labels in Get and Set. The static constructor
            // registers the type once, before its first use.
            global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetDungeonMastersRequest), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetDungeonMastersRequest), new global::GeneratedCommon.Reflection.RecordFieldInfo[] { new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.GetMastersOption), "option", (int)0, false) }, (int)148292273, () => new global::BrateVo.DotRike.GetDungeonMastersRequest(), null));
        }
    }
}
namespace BrateVo.DotRike
{
    partial class GetDungeonMastersRequest
    {
        object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch ((int)index)
            {
                case 0:
                    return this.Option;
        
                default:
                    // Any index other than 0 returns null without an error.
                    return null;
            }
        }
        global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch ((int)index)
            {
                default:
                    // The only field is not a number, so every index yields the default Number.
                    return default(GeneratedCommon.Serialization.Number);
            }
        }
        void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch ((int)index)
            {
                case 0:
                    // A null value clears Option. A value of another type throws
                    // InvalidCastException.
                    this.Option = (GetMastersOption)value;
                    break;
        
                // Unknown indices are skipped.
                default: break;
            }
        }
        void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch ((int)index)
            {
                // No numeric field exists, so every write is discarded.
                default: break;
            }
        }
    }
}
