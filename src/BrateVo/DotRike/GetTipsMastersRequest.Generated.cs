/*
 * Wraps the master-fetch option sent when requesting tips masters and exposes it to the record
 * framework as field 0, named "option". The static constructor registers that field with a
 * factory, so the framework can build an empty request and fill it through Set. Get and Set are
 * the only working accessors, because the option is not a numeric field.
 */
using SystemAsync = System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// <typeparamref name="GetTipsMastersRequest"/> のレコード実装です。
    /// </summary>
    public class GetTipsMastersRequest : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// マスター取得オプションです。
        /// </summary>
        public GetMastersOption Option { get; set; }

        /// <summary>
        /// コンストラクターです。
        /// </summary>
        public GetTipsMastersRequest(
            GetMastersOption option = default(GetMastersOption))
        {
            Option = option;
        }
        /// <summary>
        /// 静的コンストラクターです。
        /// </summary>
        static GetTipsMastersRequest()
        {
            // Runs once before the type is first used. Index 0 here must match the case in Get and
            // Set. The factory builds the request with a default option, which the framework can
            // overwrite through Set(0, ...).
            TypeRepository.Register(typeof(GetTipsMastersRequest), new ComplexTypeInfo(
                typeof(GetTipsMastersRequest),
                new RecordFieldInfo[]
                {
                    new RecordFieldInfo(
                        type: typeof(GetMastersOption),
                        name: "option",
                        index: 0,
                        @readonly: false),
                },
                1907119675,
                () => new GetTipsMastersRequest()));
        }
        #region IRecordAccessor

        /// <summary>
        /// 指定された仮想フィールドの値を取得します。
        /// </summary>
        /// <param name="index">フィールドインデックス</param>
        /// <returns>仮想フィールドの値</returns>
        object IRecordAccessor.Get(int index)
        {
            switch(index)
            {
                case 0: return Option;
            }
            // Every index except 0 falls through to null, so the result does not show whether the
            // index was wrong or the option was unset.
            return null;
        }
        /// <summary>
        /// 指定された仮想フィールドの値を数値型として取得します。
        /// </summary>
        /// <param name="index">フィールドインデックス</param>
        /// <returns>仮想フィールドの数値</returns>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch(index)
            {
            }
            // The switch is empty, so the default Number comes back whatever index is passed.
            return default(Number);
        }
        /// <summary>
        /// 指定された仮想フィールドに値を設定します。
        /// </summary>
        /// <param name="index">フィールドインデックス</param>
        /// <param name="value">仮想フィールドの値</param>
        void IRecordAccessor.Set(int index, object value)
        {
            switch(index)
            {
                case 0:
                    // The cast throws InvalidCastException when the value is not a
                    // GetMastersOption, and unknown indexes are silently skipped.
                    Option = (GetMastersOption)value;
                    break;
            }
        }
        /// <summary>
        /// 指定された仮想フィールドの値を基底数値型で値を設定します。
        /// </summary>
        /// <param name="index">フィールドインデックス</param>
        /// <param name="value">仮想フィールドの数値</param>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            // Has no cases, so no index changes the request.
            switch(index)
            {
            }
        }
        #endregion

    }
}
