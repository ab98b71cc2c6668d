/*
 * Holds one action limit record (a count, an optional message and a next-floor flag) and exposes
 * it to the GeneratedCommon serialization layer. The static constructor registers a three-field
 * table. Its indexes 0–2 match the switch cases in the accessor methods, so reads and writes by
 * index reach the properties that the table names. Numeric access covers only the int and bool
 * fields; the string at index 1 is reachable only through the object accessors.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>アクション制限情報。</summary>
    public class ActionLimitInfo : IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>アクション回数。</summary>
        public int ActionCount { get; set; }
        /// <summary>メッセージ。</summary>
        public string Message { get; set; }
        /// <summary>次のフロアに移動するか。</summary>
        public bool IsMoveNextFloor { get; set; }

        /// <summary>新しいインスタンスを初期化します。</summary>
        /// <param name="actionCount">アクション回数。</param>
        /// <param name="message">メッセージ。</param>
        /// <param name="isMoveNextFloor">次のフロアに移動するか。</param>
        public ActionLimitInfo(int actionCount = 0, string message = null, bool isMoveNextFloor = false)
        {
            ActionCount = actionCount;
            Message = message;
            IsMoveNextFloor = isMoveNextFloor;
        }

        static ActionLimitInfo()
        {
            // Runs once, before the type is first used. These indexes must stay in step with every
            // switch below, or a field would be read from or written to the wrong property.
            TypeRepository.Register(typeof(ActionLimitInfo), new ComplexTypeInfo(typeof(ActionLimitInfo), new[]
            {
                new RecordFieldInfo(typeof(int), "action_count", 0, true),
                new RecordFieldInfo(typeof(string), "message", 1, false),
                new RecordFieldInfo(typeof(bool), "is_move_next_floor", 2, true),
            }, 1512463140, () => new ActionLimitInfo(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return ActionCount;
                case 1: return Message;
                case 2: return IsMoveNextFloor;
                // Unknown indexes give null rather than throwing.
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)ActionCount;
                case 2: return (Number)IsMoveNextFloor;
            }
            // Index 1 (the string message) and any unknown index fall through to the default
            // Number.
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // These casts unbox. A boxed value of another type, such as a long for index 0,
                // throws InvalidCastException, and null throws NullReferenceException for indexes
                // 0 and 2. Unknown indexes are ignored.
                case 0: ActionCount = (int)value; break;
                case 1: Message = (string)value; break;
                case 2: IsMoveNextFloor = (bool)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Index 1 has no numeric form, so numeric writes to it are dropped silently.
                case 0: ActionCount = (int)value; break;
                case 2: IsMoveNextFloor = (bool)value; break;
            }
        }
    }
}
