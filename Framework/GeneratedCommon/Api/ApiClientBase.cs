/*
 * Defines the contract for a single API call: Post takes a method name, a relative URL, a request
 * object and a secure flag, and yields a typed response. ApiClient keeps a base URL that
 * SetBaseUrl can replace. DummyApiClient answers Post from handlers registered per method name
 * instead of over HTTP. ApiClientMessage and IMessageChannel describe notices for requests and
 * responses, and IBaseUrlResponse exposes a URL returned by a response.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace GeneratedCommon.Api
{
	/// <summary>API 呼び出し 1 回分の送受信を受け持ちます。</summary>
	public abstract class ApiClientBase : IDisposable
	{
		public abstract Task<TRes> Post<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, CancellationToken ct);

		public virtual void Dispose()
		{
		}
	}

	/// <summary>
	/// HTTP でサーバーの API を呼ぶクライアントの基底です。接続先は応答の教える URL に替わります (InitApi)。
	/// このツリーにはサーバーがなく、作るものもありません。
	/// </summary>
	public abstract class ApiClient : ApiClientBase
	{
		protected string BaseUrl { get; private set; }

		public void SetBaseUrl(string url) => BaseUrl = url;
	}

	/// <summary>サーバーの代わりに、メソッド名ごとに登録した処理で応答します。</summary>
	public class DummyApiClient : ApiClientBase
	{
		/// <summary>
		/// Keyed by method name. Registering the same name again replaces the earlier handler,
		/// because the indexer overwrites it.
		/// </summary>
		readonly Dictionary<string, DummyLogin> _logics = new Dictionary<string, DummyLogin>();

		public void AddDummyLogic(string methodName, DummyLogin logic) => _logics[methodName] = logic;

		public override async Task<TRes> Post<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, CancellationToken ct)
		{
			// An unregistered method name fails at once with a non-retryable
			// NetworkClientException, before the cancellation check.
			if (!_logics.TryGetValue(methodName, out var logic))
				throw new NetworkClientException($"{methodName}: no dummy logic is registered", false);
			ct.ThrowIfCancellationRequested();
			// The handler receives the boxed request and both type arguments and returns an
			// object, which is cast to TRes. A result of another type throws InvalidCastException
			// here.
			return (TRes)await logic.Invoke(arg, typeof(TReq), typeof(TRes)).ConfigureAwait(false);
		}
	}

	/// <summary><see cref="DummyApiClient"/> の 1 メソッド分の処理 (要求, 要求の型, 応答の型) です。</summary>
	public class DummyLogin
	{
		readonly Func<object, Type, Type, Task<object>> _logic;

		public DummyLogin(Func<object, Type, Type, Task<object>> logic) => _logic = logic;

		public Task<object> Invoke(object request, Type requestType, Type responseType) => _logic(request, requestType, responseType);
	}

	/// <summary>API 呼び出しの通知です。</summary>
	public class ApiClientMessage
	{
		public string MethodName { get; }
		public string RelativeUrl { get; }
		public object Request { get; }
		public object Response { get; }

		public ApiClientMessage(string methodName, string relativeUrl, object request, object response)
		{
			MethodName = methodName;
			RelativeUrl = relativeUrl;
			Request = request;
			Response = response;
		}
	}

	public interface IMessageChannel
	{
		IObservable<ApiClientMessage> Requesting { get; }
		IObservable<ApiClientMessage> Responded { get; }
	}

	/// <summary>接続先の URL を返す応答です。</summary>
	public interface IBaseUrlResponse
	{
		string BaseUrl { get; }
	}
}
