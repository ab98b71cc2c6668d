/*
 * Holds an error record with a type, a message and an optional numeric code, and exposes those
 * fields by index to the record reflection and serialization layer. The static constructor
 * registers a field table naming each field with the same index that the Get, Set, GetNumber and
 * SetNumber switches use, so the table and all four switches must change together. Only the type
 * and code have numeric forms; the message is reached only through the object accessors.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Api
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial class ApplicationError : global::GeneratedCommon.Reflection.IRecordAccessor, global::GeneratedCommon.Reflection.IRecordNumberAccessor
	{
		/// <summary>
		/// Yields only the type and message, so a two-variable deconstruction drops any
		/// MessageCode.
		/// </summary>
		public void Deconstruct(out global::GeneratedCommon.Api.ApplicationErrorType type, out string message)
		{
			type = Type;
			message = Message;
		}

		public global::GeneratedCommon.Api.ApplicationErrorType Type
		{
			get;
			set;
		}

		public string Message
		{
			get;
			set;
		}

		public int? MessageCode
		{
			get;
			set;
		}

		public ApplicationError(ApplicationErrorType type = default, string message = default, int? messageCode = default)
		{
			Type = type;
			Message = message;
			MessageCode = messageCode;
		}

		static ApplicationError()
		{
			// Runs once before the type is first used; the boolean in each field entry is true
			// exactly for the fields that GetNumber and SetNumber handle (type and message_code),
			// and the lambda lets the registry create an empty instance to fill.
			global::GeneratedCommon.Reflection.TypeRepository.Register(typeof(global::GeneratedCommon.Api.ApplicationError), new global::GeneratedCommon.Reflection.ComplexTypeInfo(typeof(global::GeneratedCommon.Api.ApplicationError), new global::GeneratedCommon.Reflection.RecordFieldInfo[] { new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(global::GeneratedCommon.Api.ApplicationErrorType), "type", 0, true), new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(string), "message", 1, false), new global::GeneratedCommon.Reflection.RecordFieldInfo(typeof(int?), "message_code", 2, true) }, 1396607198, () => new global::GeneratedCommon.Api.ApplicationError(), null));
		}

		/// <summary>
		/// Indexes outside 0 to 2 return null instead of throwing.
		/// </summary>
		object global::GeneratedCommon.Reflection.IRecordAccessor.Get(int index) => index switch
		{
			0 => Type,
			1 => Message,
			2 => MessageCode,
			_ => null
		};

		/// <summary>
		/// The enum goes out as its int value; index 1 and any unknown index give the default
		/// Number.
		/// </summary>
		global::GeneratedCommon.Serialization.Number global::GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index) => index switch
		{
			0 => (int) Type,
			2 => MessageCode,
			_ => default(global::GeneratedCommon.Serialization.Number)
		};

		/// <summary>
		/// Unknown indexes are ignored; each cast needs the exact boxed type, so a boxed long for
		/// index 2 throws InvalidCastException.
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
		{
			switch (index)
			{
				case 0:
					Type = (global::GeneratedCommon.Api.ApplicationErrorType) value;
					break;
				case 1:
					Message = (string) value;
					break;
				case 2:
					MessageCode = (int?) value;
					break;
			}
		}

		/// <summary>
		/// Index 0 goes from Number through int to the enum, so any integer is accepted even if no
		/// member has it; index 1 has no numeric form and is skipped.
		/// </summary>
		void global::GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, global::GeneratedCommon.Serialization.Number value)
		{
			switch (index)
			{
				case 0:
					Type = (global::GeneratedCommon.Api.ApplicationErrorType) (int) value;
					break;
				case 2:
					MessageCode = (int?) value;
					break;
			}
		}
	}
}
