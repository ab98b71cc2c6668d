using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Response record with one field, Masters, at index 0. Fields are reached by index through the
    /// accessor interfaces, and a MasterRepository is handed down through IDependent.
    /// </summary>
    public class GetGameSettingMastersResponse : 
        IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        /// <summary>
        /// tag[Index 0][Dynamic Length Array]
        /// </summary>
        public GameSettingMaster[] Masters { get; set; }

        /// <summary>
        /// Constructor of GetGameSettingMastersResponse
        /// </summary>
        public GetGameSettingMastersResponse(GameSettingMaster[] masters = default(GameSettingMaster[]))
        {
            // The array is kept by reference, not copied, so later changes the caller makes to it
            // show here.
            Masters = masters;
        }

        /// <summary>
        /// This runs once, before the first instance or static member is used, so the type is
        /// registered only after the class is first touched.
        /// </summary>
        static GetGameSettingMastersResponse()
        {
            // Index 0 and the name "masters" must match case 0 in Get and Set. The factory leaves
            // Masters null.
            TypeRepository.Register(
                typeof(GetGameSettingMastersResponse),
                new ComplexTypeInfo(
                    typeof(GetGameSettingMastersResponse),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(
                            typeof(GameSettingMaster[]),
                            "masters",
                            0,
                            false),
                    },
                    1772494603,
                    () => new GetGameSettingMastersResponse(),
                    null));
        }

        /// <summary>
        /// Getter for the fields of GetGameSettingMastersResponse.
        /// (Use only the index of the field.)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        object IRecordAccessor.Get(
            int index)
        {
            switch(index)
            {
                case 0:
                    return Masters;

            }
            // Any index other than 0 returns null, and so does index 0 while Masters is unset.
            return null;
        }

        /// <summary>
        /// Number getter for the fields of GetGameSettingMastersResponse.
        /// (Use only the index of the field.)
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        Number IRecordNumberAccessor.GetNumber(
            int index)
        {
            switch(index)
            {
            }
            // There are no numeric fields, so every index yields a default Number.
            return new Number();
        }

        /// <summary>
        /// Setter for the fields of GetGameSettingMastersResponse.
        /// (Use only the index of the field.)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void IRecordAccessor.Set(
            int index,
            object value)
        {
            switch(index)
            {
                case 0:
                    // A null value clears the array. A value of another type throws
                    // InvalidCastException.
                    Masters = (GameSettingMaster[])value;
                    return;
            }
        }

        /// <summary>
        /// Number setter for the fields of GetGameSettingMastersResponse.
        /// (Use only the index of the field.)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        void IRecordNumberAccessor.SetNumber(
            int index,
            Number value)
        {
            // There are no numeric fields, so every call is ignored.
            switch(index)
            {
            }
        }

        /// <summary>
        /// Repository of field
        /// </summary>
        private MasterRepository MasterRepository
        {
            get
            {
                return _masters;
            }
        }

        /// <summary>
        /// Setter for repository of  field
        /// </summary>
        /// <param name="repository"></param>
        void IDependent<MasterRepository>.SetRepository(
            MasterRepository repository)
        {
            _masters = repository;
            // The repository reaches only the array present now. An array set later through
            // Masters or Set gets none, so assign it before this call.
            if (Masters != null)
            {
               Masters.SetRepository(repository);
            }
        }

    }
}
