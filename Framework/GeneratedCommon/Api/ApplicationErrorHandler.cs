/*
 * Abstract base for two jobs: reading application errors out of raw response bytes (HasError,
 * ToException) and deciding whether a failed call is retried. ConfirmRetryAsync always reports the
 * error first, and asks the user only when a retry is possible. Also declares the argument passed
 * to that prompt and the network-failure exception.
 */
using System;
using System.Threading.Tasks;

namespace GeneratedCommon.Api
{
	/// <summary>サーバーの応答からアプリケーションエラーを読み取り、再試行するかを決めます。</summary>
	public abstract class ApplicationErrorHandler
	{
		readonly Func<Exception, bool> _canRetry;
		readonly Action<Exception> _onError;
		readonly Func<ConfirmRetryArg, Task<bool>> _confirmRetryAsync;

		/// <param name="canRetry">再試行できるエラーか。null なら <see cref="ExceptionExtensions.IsTimeout"/>。</param>
		/// <param name="onError">エラーの通知先。</param>
		/// <param name="confirmRetryAsync">再試行するかをユーザーに尋ねます。null なら再試行しません。</param>
		protected ApplicationErrorHandler(Func<Exception, bool> canRetry, Action<Exception> onError, Func<ConfirmRetryArg, Task<bool>> confirmRetryAsync)
		{
			_canRetry = canRetry ?? (x => x.IsTimeout());
			_onError = onError;
			_confirmRetryAsync = confirmRetryAsync;
		}

		public abstract bool HasError(byte[] response);

		public abstract Exception ToException(byte[] error);

		public async Task<bool> ConfirmRetryAsync(Exception error)
		{
			_onError?.Invoke(error);
			// Short-circuits in order. With no confirm callback the result is false and canRetry
			// is never called. A non-retryable error gives false without asking. Only after both
			// checks is the user prompt awaited.
			return _confirmRetryAsync != null && _canRetry(error) && await _confirmRetryAsync(new ConfirmRetryArg(error)).ConfigureAwait(false);
		}
	}

	/// <summary>再試行の確認に渡す引数です。</summary>
	public class ConfirmRetryArg
	{
		public Exception Error { get; }
		public ConfirmRetryArg(Exception error) => Error = error;
	}

	/// <summary>通信の失敗です。</summary>
	public class NetworkClientException : Exception
	{
		public bool CanRetry { get; }

		public NetworkClientException(string message, bool canRetry, Exception innerException = null) : base(message, innerException)
		{
			CanRetry = canRetry;
		}
	}
}
