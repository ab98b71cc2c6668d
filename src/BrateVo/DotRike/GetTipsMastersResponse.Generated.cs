/*
 * Carries the array of tips master records returned by the tips master request and lets the record
 * framework read or replace it by index. The static constructor registers index 0, named
 * "masters", along with a factory, so a deserializer can create an empty response and assign the
 * array through Set. The numeric accessors are empty because the array has no number form.
 */
using SystemAsync = System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// <typeparamref name="GetTipsMastersResponse"/> のレコード実装です。
    /// </summary>
    public class GetTipsMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// ヒントマスターの一覧です。
        /// </summary>
        public TipsMaster[] Masters { get; set; }

        /// <summary>
        /// コンストラクターです。
        /// </summary>
        public GetTipsMastersResponse(
            TipsMaster[] masters = default(TipsMaster[]))
        {
            Masters = masters;
        }
        /// <summary>
        /// 静的コンストラクターです。
        /// </summary>
        static GetTipsMastersResponse()
        {
            // Executes once before first use of the type. The factory leaves Masters null, so code
            // reading a response that was never filled must allow for a null array. A new field
            // needs the same index in Get and Set.
            TypeRepository.Register(typeof(GetTipsMastersResponse), new ComplexTypeInfo(
                typeof(GetTipsMastersResponse),
                new RecordFieldInfo[]
                {
                    new RecordFieldInfo(
                        type: typeof(TipsMaster[]),
                        name: "masters",
                        index: 0,
                        @readonly: false),
                },
                1228634275,
                () => new GetTipsMastersResponse()));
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
                case 0: return Masters;
            }
            // Unknown indexes return null, which is also what index 0 returns while the array is
            // unset.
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
            // No index is numeric here, so the result is always the default Number.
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
                    // Null is stored as null, while a value of a different type throws
                    // InvalidCastException. Other indexes are ignored.
                    Masters = (TipsMaster[])value;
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
            // Empty switch: every call leaves Masters as it was.
            switch(index)
            {
            }
        }
        #endregion

    }
}
