/*
 * Describes one guardian event: the turn it occurs on, a message, and an optional enemy master id,
 * with a lookup that turns that id into an enemy master record. The static constructor registers
 * the three fields by index and name with the record framework, and the Get, Set, GetNumber and
 * SetNumber switches map those same indexes to the properties. The enemy lookup needs a repository
 * injected through IDependent.SetRepository before EnemyMaster is read.
 */
using System;
using SystemAsync = System.Threading.Tasks;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;


namespace BrateVo.DotRike
{
    /// <summary>
    /// <typeparamref name="GuardianEvent"/> のレコード実装です。
    /// </summary>
    public class GuardianEvent : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// マスターリポジトリです。
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// 発生ターンです。
        /// </summary>
        public Int32 OccurrenceTurn { get; set; }

        /// <summary>
        /// メッセージです。
        /// </summary>
        public String Message { get; set; }

        /// <summary>
        /// ガーディアンの敵マスターIDです。
        /// </summary>
        public Nullable<Int32> GuardianEnemyMasterId { get; set; }

        /// <summary>
        /// コンストラクターです。
        /// </summary>
        public GuardianEvent(
            Int32 occurrenceTurn = default(Int32),
            String message = default(String),
            Nullable<Int32> guardianEnemyMasterId = default(Nullable<Int32>))
        {
            // Called with no arguments by the registered factory, which gives turn 0, a null
            // message and no enemy id.
            OccurrenceTurn = occurrenceTurn;
            Message = message;
            GuardianEnemyMasterId = guardianEnemyMasterId;
        }
        /// <summary>
        /// 静的コンストラクターです。
        /// </summary>
        static GuardianEvent()
        {
            // Index 1, the message string, is the only field flagged @readonly false. The fields
            // flagged true, indexes 0 and 2, are exactly the ones the number accessors handle. The
            // flag is passed only as metadata, and Set below still writes all three indexes.
            TypeRepository.Register(typeof(GuardianEvent), new ComplexTypeInfo(
                typeof(GuardianEvent),
                new RecordFieldInfo[]
                {
                    new RecordFieldInfo(
                        type: typeof(Int32),
                        name: "occurrence_turn",
                        index: 0,
                        @readonly: true),
                    new RecordFieldInfo(
                        type: typeof(String),
                        name: "message",
                        index: 1,
                        @readonly: false),
                    new RecordFieldInfo(
                        type: typeof(Nullable<Int32>),
                        name: "guardian_enemy_master_id",
                        index: 2,
                        @readonly: true),
                },
                -210511327,
                () => new GuardianEvent()));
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
                case 0: return OccurrenceTurn;
                case 1: return Message;
                case 2: return GuardianEnemyMasterId;
            }
            // Indexes outside 0 to 2 return null. Index 2 also returns null when no enemy id is
            // set, because boxing an empty Nullable gives null, so the two cases cannot be told
            // apart from the result.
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
                case 0: return (Number)OccurrenceTurn;
                case 2: return (Number)GuardianEnemyMasterId;
            }
            // Index 1 has no number case, so asking for the message, or for any unknown index,
            // yields the default Number.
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
                    // Unboxing needs a boxed Int32 exactly. A null value throws
                    // NullReferenceException, and a boxed value of another numeric type, such as a
                    // long, throws InvalidCastException.
                    OccurrenceTurn = (Int32)value;
                    break;
                case 1:
                    Message = (String)value;
                    break;
                case 2:
                    // Unlike index 0, this index accepts a null value, which clears the enemy id.
                    GuardianEnemyMasterId = (Nullable<Int32>)value;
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
            // Only indexes 0 and 2 convert from Number. Index 1 and unknown indexes are ignored.
            switch(index)
            {
                case 0:
                    OccurrenceTurn = (Int32)value;
                    break;
                case 2:
                    GuardianEnemyMasterId = (Nullable<Int32>)value;
                    break;
            }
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
            // Stores the repository that EnemyMaster reads. Until this is called, _masters stays
            // null.
            _masters = repository;
        }

        /// <summary>
        /// ガーディアンの敵マスターを取得します。
        /// </summary>
        public EnemyMaster EnemyMaster
        {
            // Passes the id, which may be null, straight to the repository without checking
            // _masters, so SetRepository must have run first.
            get { return this.MasterRepository.GetEnemy(GuardianEnemyMasterId); }
        }

        #endregion

    }
}
