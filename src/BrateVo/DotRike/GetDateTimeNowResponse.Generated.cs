/*
 * Defines a response record with a single DateTimeOffset value and exposes it by index to the
 * GeneratedCommon reflection layer. The static constructor registers the "now" field and a
 * parameterless factory with TypeRepository. The value travels through IRecordAccessor as a boxed
 * object, not through the number accessors. Those accessors return defaults and ignore writes for
 * every index.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using BrateVo.DotRike;

namespace BrateVo.DotRike
{
    public partial class GetDateTimeNowResponse : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
    {
        public DateTimeOffset Now { get; set; }
    
        /// <summary>
        /// With no argument, Now holds default(DateTimeOffset), which equals
        /// DateTimeOffset.MinValue with a zero offset. The registered factory produces exactly this
        /// value.
        /// </summary>
        public GetDateTimeNowResponse(DateTimeOffset now = default(DateTimeOffset))
        {
            this.Now = now;
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static GetDateTimeNowResponse()
        {
            // The "now" field is registered at index 0, which is the only index that Get and Set
            // handle.
            global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetDateTimeNowResponse), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetDateTimeNowResponse), new global::GeneratedCommon.Reflection.RecordFieldInfo[] { new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(DateTimeOffset), "now", (int)0, false) }, (int)-298782024, () => new global::BrateVo.DotRike.GetDateTimeNowResponse(), null));
        }
    }
}
namespace BrateVo.DotRike
{
    partial class GetDateTimeNowResponse
    {
        object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch ((int)index)
            {
                case 0:
                    // Returns a boxed copy of the struct. Changing Now through this interface
                    // therefore takes a Set call, not a change to the returned object.
                    return this.Now;
        
                default:
                    return null;
            }
        }
        global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch ((int)index)
            {
                default:
                    // Now is not treated as a Number, so even index 0 returns the default.
                    return default(GeneratedCommon.Serialization.Number);
            }
        }
        void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch ((int)index)
            {
                case 0:
                    // Unboxing needs an exact DateTimeOffset. A null value throws
                    // NullReferenceException, and any other type, including DateTime, throws
                    // InvalidCastException.
                    this.Now = (DateTimeOffset)value;
                    break;
        
                default: break;
            }
        }
        void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch ((int)index)
            {
                // Every numeric write is ignored.
                default: break;
            }
        }
    }
}
