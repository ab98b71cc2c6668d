/*
 * Index-based access to record fields. A separate interface reads and writes numeric fields as
 * Number without boxing. Indices come from RecordFieldInfo.Index.
 */
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Reflection
{
	/// <summary>レコードのフィールドを <see cref="RecordFieldInfo.Index"/> で読み書きします。</summary>
	public interface IRecordAccessor
	{
		object Get(int index);
		void Set(int index, object value);
	}

	/// <summary>数値フィールド (<see cref="RecordFieldInfo.IsNumber"/>) をボックス化せずに読み書きします。</summary>
	public interface IRecordNumberAccessor
	{
		Number GetNumber(int index);
		void SetNumber(int index, Number value);
	}
}
