/*
 * Carries an error type and message as a throwable exception and converts back to an
 * ApplicationError, though a source error's MessageCode is not kept.
 */
using System;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Api
{
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public partial class ApplicationException : global::System.Exception
	{
		public global::GeneratedCommon.Api.ApplicationErrorType Type
		{
			get;
		}

		public ApplicationException(ApplicationError error, Exception innerException = null)
			: this(error.Type, error.Message, innerException)
		{
		}

		public ApplicationException(ApplicationErrorType type, string message = null, System.Exception innerException = null)
			: base(message, innerException)
		{
			Type = type;
		}

		/// <summary>
		/// Builds a new record on every read, with MessageCode left null.
		/// </summary>
		public ApplicationError Error => new(Type, Message);
		public override string ToString() => string.Format("{0}\n{1}, {2}", Message, Type, StackTrace);
	}
}
