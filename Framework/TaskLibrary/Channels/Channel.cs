/*
 * Connects callers of Receive to a single handler installed through SetHandler; Receive waits
 * until a handler is present and then awaits it. The handler field and a completion source meaning
 * "a handler was set" are shared with the registration, whose Dispose clears the handler and
 * installs a fresh, unset completion source so later Receive calls wait again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TaskLibrary.Channels
{
	/// <summary>要求を受け取って応答を返す処理 (ハンドラー) を設定する側です。</summary>
	public interface IMessageSender<TRequest, TResponse>
	{
		/// <summary>ハンドラーを設定します。Dispose で外れます。</summary>
		IDisposable SetHandler(Func<TRequest, CancellationToken, Task<TResponse>> handler);
	}

	/// <summary>要求を、設定されたハンドラーに渡して応答を待ちます。ハンドラーが無いうちは設定されるまで待ちます。</summary>
	public class Channel<TRequest, TResponse> : IMessageSender<TRequest, TResponse>
	{
		Func<TRequest, CancellationToken, Task<TResponse>> _handler;
		TaskCompletionSource<object> _handlerSet = new TaskCompletionSource<object>();

		public IDisposable SetHandler(Func<TRequest, CancellationToken, Task<TResponse>> handler)
		{
			_handler = handler;
			_handlerSet.TrySetResult(null);
			return new Registration(this, handler);
		}

		public async Task<TResponse> Receive(TRequest message, CancellationToken ct)
		{
			// This loops rather than waiting once because a registration may clear the handler
			// again before this wakes; the infinite delay exists only so that cancellation also
			// wakes the wait.
			while (_handler == null)
			{
				await Task.WhenAny(_handlerSet.Task, Task.Delay(Timeout.Infinite, ct));
				ct.ThrowIfCancellationRequested();
			}
			return await _handler(message, ct);
		}

		sealed class Registration : IDisposable
		{
			readonly Channel<TRequest, TResponse> _channel;
			readonly Func<TRequest, CancellationToken, Task<TResponse>> _handler;

			public Registration(Channel<TRequest, TResponse> channel, Func<TRequest, CancellationToken, Task<TResponse>> handler)
			{
				_channel = channel;
				_handler = handler;
			}

			public void Dispose()
			{
				// A registration removes only the handler it installed; if SetHandler has since
				// put in another one, disposing this older registration leaves the newer one in
				// place.
				if (_channel._handler != _handler)
					return;
				_channel._handler = null;
				_channel._handlerSet = new TaskCompletionSource<object>();
			}
		}
	}
}
