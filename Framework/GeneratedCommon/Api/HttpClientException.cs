/*
 * Defines the kinds of HTTP failure and an exception that carries one kind. When no message is
 * given, the kind's name becomes the message; for example, Timeout gives the message "Timeout".
 */
using System;

namespace GeneratedCommon.Api
{
	/// <summary>HTTP 通信の失敗の種類。</summary>
	public enum HttpClientExceptionType
	{
		/// <summary>その他の失敗。</summary>
		Unknown,
		/// <summary>電波が届かない (ネットワークにつながっていない)。</summary>
		OutOfSignalArea,
		/// <summary>時間切れ。</summary>
		Timeout,
		/// <summary>サーバーがエラーを返した。</summary>
		ServerError,
	}

	/// <summary>HTTP 通信の失敗です。応答を読めなかったときは InnerException にその例外を持ちます。</summary>
	public class HttpClientException : Exception
	{
		public HttpClientException(HttpClientExceptionType exceptionType, string message = null, Exception innerException = null)
			: base(message ?? exceptionType.ToString(), innerException)
		{
			ExceptionType = exceptionType;
		}

		public HttpClientExceptionType ExceptionType { get; }
	}
}
