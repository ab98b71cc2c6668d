/*
 * Defines a response record that carries an array of DramaMaster and exposes it by field index to
 * the GeneratedCommon reflection layer. The static constructor registers the "masters" field and a
 * parameterless factory with TypeRepository. As an IDependent<MasterRepository>, the response
 * keeps the repository handed to SetRepository and passes it on to the array it holds at that
 * moment. The array should therefore be set before the repository. The number accessors never
 * carry data here.
 */
using System.Reactive;
using System.Reactive.Disposables;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using BrateVo.DotRike;

namespace BrateVo.DotRike
{
    public partial class GetDramaMastersResponse : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor, global::GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>
    {
        public global::BrateVo.DotRike.DramaMaster[] Masters { get; set; }
    
        /// <summary>
        /// With the null default, the factory builds a response whose array arrives later through
        /// Set(0, ...).
        /// </summary>
        public GetDramaMastersResponse(global::BrateVo.DotRike.DramaMaster[] masters = null)
        {
            this.Masters = masters;
        }
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static GetDramaMastersResponse()
        {
            // The DramaMaster[] type registered for index 0 must match the cast in Set, or
            // assigning the field fails.
            global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(GetDramaMastersResponse), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(GetDramaMastersResponse), new global::GeneratedCommon.Reflection.RecordFieldInfo[] { new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::BrateVo.DotRike.DramaMaster[]), "masters", (int)0, false) }, (int)1199790859, () => new global::BrateVo.DotRike.GetDramaMastersResponse(), null));
        }
    }
}
namespace BrateVo.DotRike
{
    partial class GetDramaMastersResponse
    {
        object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch ((int)index)
            {
                case 0:
                    return this.Masters;
        
                default:
                    // Any index other than 0 reads as null.
                    return null;
            }
        }
        global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch ((int)index)
            {
                default:
                    // Masters is not numeric, so the default Number is returned for all indices.
                    return default(GeneratedCommon.Serialization.Number);
            }
        }
        void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch ((int)index)
            {
                case 0:
                    // Replaces the reference only. An array set after SetRepository does not get
                    // the repository until SetRepository runs again.
                    this.Masters = (DramaMaster[])value;
                    break;
        
                default: break;
            }
        }
        void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, GeneratedCommon.Serialization.Number value)
        {
            switch ((int)index)
            {
                // All numeric writes are ignored.
                default: break;
            }
        }
    }
    
    partial class GetDramaMastersResponse
    {
        /// <summary>
        /// Keeps the repository from the most recent SetRepository call and is null before the
        /// first call.
        /// </summary>
        protected global::BrateVo.DotRike.MasterRepository _masters;
        private global::BrateVo.DotRike.MasterRepository MasterRepository => this._masters;
        void global::GeneratedCommon.IDependent<global::BrateVo.DotRike.MasterRepository>.SetRepository(global::BrateVo.DotRike.MasterRepository repository)
        {
            this._masters = repository;
            // A null Masters skips the hand-off, but _masters is still updated. This call is the
            // only place the array is given the repository.
            if (this.Masters != null) global::GeneratedCommon.Dependency.DependentExtensions.SetRepository(this.Masters, repository);
        }
    }
}
