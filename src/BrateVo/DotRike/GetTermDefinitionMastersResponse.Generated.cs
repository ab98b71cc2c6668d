/*
 * Holds the array of term-definition master records that the term-definition master request
 * returns, and exposes that array to the record framework by field index. The static constructor
 * registers the single field, index 0 named "masters", with a factory, so the framework can create
 * an empty instance, fill it through Set(0, ...) and read it back through Get(0). The number
 * accessors have no cases because the field is not numeric.
 */
using SystemAsync = System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// <typeparamref name="GetTermDefinitionMastersResponse"/> のレコード実装です。
    /// </summary>
    public class GetTermDefinitionMastersResponse : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// 用語定義マスターの一覧です。
        /// </summary>
        public TermDefinitionMaster[] Masters { get; set; }

        /// <summary>
        /// コンストラクターです。
        /// </summary>
        public GetTermDefinitionMastersResponse(
            TermDefinitionMaster[] masters = default(TermDefinitionMaster[]))
        {
            Masters = masters;
        }
        /// <summary>
        /// 静的コンストラクターです。
        /// </summary>
        static GetTermDefinitionMastersResponse()
        {
            // Runs once before the type is first used. The index declared here is the key that the
            // Get and Set switches below use, so a new field needs matching cases in both. The
            // factory calls the constructor with no arguments, which leaves Masters null until it
            // is set.
            TypeRepository.Register(typeof(GetTermDefinitionMastersResponse), new ComplexTypeInfo(
                typeof(GetTermDefinitionMastersResponse),
                new RecordFieldInfo[]
                {
                    new RecordFieldInfo(
                        type: typeof(TermDefinitionMaster[]),
                        name: "masters",
                        index: 0,
                        @readonly: false),
                },
                1781009839,
                () => new GetTermDefinitionMastersResponse()));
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
            // Any index other than 0 gives null rather than an error, so a bad index and an unset
            // array look the same to the caller.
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
            // With no cases, every index returns the default Number.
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
                    // A null value stores null, a value of any other type throws
                    // InvalidCastException, and indexes other than 0 are ignored.
                    Masters = (TermDefinitionMaster[])value;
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
            // No case can match, so this call leaves the record unchanged for every index.
            switch(index)
            {
            }
        }
        #endregion

    }
}
