/*
 * Holds one help entry: a numeric id, a title, optional drama and tips master ids, a repeat flag
 * and a memo, and links the tips id to a tips master record. The static constructor registers the
 * six fields, indexes 0 to 5, with the record framework, and the four accessor methods switch on
 * those same indexes to read and write the properties. The explicit IIdentifiable.Id turns the
 * integer id into an Identity. The TipsMaster property resolves through a repository that
 * IDependent.SetRepository must supply before the property is read.
 */
using System;
using SystemAsync = System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;




namespace BrateVo.DotRike
{
    /// <summary>
    /// <typeparamref name="HelpMaster"/> のレコード実装です。
    /// </summary>
    public class HelpMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// マスターリポジトリです。
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// IDです。
        /// </summary>
        public Int32 Id { get; set; }

        /// <summary>
        /// タイトルです。
        /// </summary>
        public String Title { get; set; }

        /// <summary>
        /// ドラママスターIDです。
        /// </summary>
        public Nullable<Int32> DramaMasterId { get; set; }

        /// <summary>
        /// ヒントマスターIDです。
        /// </summary>
        public Nullable<Int32> TipsMasterId { get; set; }

        /// <summary>
        /// 繰り返し表示するかどうかです。
        /// </summary>
        public Boolean IsRepeat { get; set; }

        /// <summary>
        /// メモです。
        /// </summary>
        public String Memo { get; set; }

        /// <summary>
        /// コンストラクターです。
        /// </summary>
        public HelpMaster(
            Int32 id = default(Int32),
            String title = default(String),
            Nullable<Int32> dramaMasterId = default(Nullable<Int32>),
            Nullable<Int32> tipsMasterId = default(Nullable<Int32>),
            Boolean isRepeat = default(Boolean),
            String memo = default(String))
        {
            // With no arguments, each property keeps its default: Id 0, IsRepeat false, and the
            // two strings and both master ids null. This is the state the registered factory
            // produces.
            Id = id;
            Title = title;
            DramaMasterId = dramaMasterId;
            TipsMasterId = tipsMasterId;
            IsRepeat = isRepeat;
            Memo = memo;
        }
        /// <summary>
        /// 静的コンストラクターです。
        /// </summary>
        static HelpMaster()
        {
            // Each index here must stay in step with the switch cases below. The fields flagged
            // @readonly true, indexes 0, 2, 3 and 4, are the same set the number accessors handle.
            // The flag does not stop Set from writing them.
            TypeRepository.Register(typeof(HelpMaster), new ComplexTypeInfo(
                typeof(HelpMaster),
                new RecordFieldInfo[]
                {
                    new RecordFieldInfo(
                        type: typeof(Int32),
                        name: "id",
                        index: 0,
                        @readonly: true),
                    new RecordFieldInfo(
                        type: typeof(String),
                        name: "title",
                        index: 1,
                        @readonly: false),
                    new RecordFieldInfo(
                        type: typeof(Nullable<Int32>),
                        name: "drama_master_id",
                        index: 2,
                        @readonly: true),
                    new RecordFieldInfo(
                        type: typeof(Nullable<Int32>),
                        name: "tips_master_id",
                        index: 3,
                        @readonly: true),
                    new RecordFieldInfo(
                        type: typeof(Boolean),
                        name: "is_repeat",
                        index: 4,
                        @readonly: true),
                    new RecordFieldInfo(
                        type: typeof(String),
                        name: "memo",
                        index: 5,
                        @readonly: false),
                },
                -139660858,
                () => new HelpMaster()));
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
                case 0: return Id;
                case 1: return Title;
                case 2: return DramaMasterId;
                case 3: return TipsMasterId;
                case 4: return IsRepeat;
                case 5: return Memo;
            }
            // Unknown indexes give null, as does a null title or memo, and as does an id at index
            // 2 or 3 that has no value.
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
                case 0: return (Number)Id;
                case 2: return (Number)DramaMasterId;
                case 3: return (Number)TipsMasterId;
                case 4: return (Number)IsRepeat;
            }
            // The title and memo at indexes 1 and 5 are not numeric, so they fall through to the
            // default Number along with unknown indexes.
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
                    // Indexes 0 and 4 unbox, so they need a boxed Int32 and a boxed Boolean
                    // exactly. Null throws NullReferenceException, and any other boxed type throws
                    // InvalidCastException.
                    Id = (Int32)value;
                    break;
                case 1:
                    Title = (String)value;
                    break;
                case 2:
                    // The nullable ids at indexes 2 and 3 accept null, which clears the reference.
                    DramaMasterId = (Nullable<Int32>)value;
                    break;
                case 3:
                    TipsMasterId = (Nullable<Int32>)value;
                    break;
                case 4:
                    IsRepeat = (Boolean)value;
                    break;
                case 5:
                    Memo = (String)value;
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
            // Indexes 1 and 5 and any unknown index are skipped, which leaves the record
            // unchanged.
            switch(index)
            {
                case 0:
                    Id = (Int32)value;
                    break;
                case 2:
                    DramaMasterId = (Nullable<Int32>)value;
                    break;
                case 3:
                    TipsMasterId = (Nullable<Int32>)value;
                    break;
                case 4:
                    IsRepeat = (Boolean)value;
                    break;
            }
        }
        #endregion

        #region IIdentifiable

        /// <summary>
        /// 識別子を取得します。
        /// </summary>
        Identity IIdentifiable.Id
        {
            // The public Int32 Id stays as it is for callers that hold a HelpMaster. Callers that
            // hold an IIdentifiable get this converted Identity instead.
            get { return this.Id.ToIdentity(); }
        }

        #endregion

        #region IDependent

        /// <summary>
        /// 設定されたマスターリポジトリを取得します。
        /// </summary>
        private MasterRepository MasterRepository
        {
            get { return _masters; }
        }

        /// <summary>
        /// マスターリポジトリを設定します。
        /// </summary>
        /// <param name="repository">マスターリポジトリ</param>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            // Until this runs, _masters is null, and TipsMaster reads it without a check.
            _masters = repository;
        }

        /// <summary>
        /// ヒントマスターを取得します。
        /// </summary>
        public TipsMaster TipsMaster
        {
            // Only the tips id has a lookup property; DramaMasterId is exposed only as a raw id. A
            // null TipsMasterId is passed to GetTips unchanged.
            get { return this.MasterRepository.GetTips(TipsMasterId); }
        }

        #endregion

    }
}
