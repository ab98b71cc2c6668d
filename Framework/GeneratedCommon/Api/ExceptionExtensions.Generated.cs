/*
 * Turns error records into exceptions and classifies exceptions as timeouts or as errors of type
 * None, looking recursively into aggregate exceptions.
 */
using System;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Serialization;

namespace GeneratedCommon.Api
{
	/// <summary>
	/// 例外に関するユーティリティクラスです。
	/// </summary>
	/// <remarks>
	/// This is auto-generated code.
	/// </remarks>
	public static partial class ExceptionExtensions
	{
		/// <summary>
		/// A null record gives null instead of throwing.
		/// </summary>
		public static global::GeneratedCommon.Api.ApplicationException ToException(this global::GeneratedCommon.Api.ApplicationError error) => error != null ? new(error) : null;

		/// <summary>
		/// このエラーがタイムアウトによるエラーかどうか判定します。
		/// </summary>
		/// <param name="e">Exception</param>
		/// <returns>
		/// タイムアウトによるエラーなら true、それ以外は false。
		/// </returns>
		public static bool IsTimeout(this global::System.Exception e) => e switch
		{
			TimeoutException => true,
			NetworkClientException { CanRetry: true } => true,
			AggregateException a => a.IsTimeout(),
			ApplicationException { Type: ApplicationErrorType.Retry } => true,
			_ => false
		};

		/// <summary>
		/// An aggregate is a timeout only if every inner exception is one, checked recursively
		/// through nested aggregates; an aggregate with no inner exceptions yields true because All
		/// is true on an empty sequence.
		/// </summary>
		static bool IsTimeout(this AggregateException a) => a.InnerExceptions.All(x => x.IsTimeout());
		/// <summary>
		/// True only for an ApplicationException of type None, or an aggregate whose inner
		/// exceptions all are; timeouts and other exceptions give false.
		/// </summary>
		public static bool IsErrorNone(this global::System.Exception e) => e switch
		{
			AggregateException a => a.IsErrorNone(),
			ApplicationException { Type: ApplicationErrorType.None } => true,
			_ => false
		};

		static bool IsErrorNone(this AggregateException a) => a.InnerExceptions.All(x => x.IsErrorNone());
	}
}
