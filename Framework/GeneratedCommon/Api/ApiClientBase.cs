using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Serialization;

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

	/// <summary>HTTP でサーバーの API を呼びます。要求と応答は <see cref="ISerializerFactory"/> で読み書きします。</summary>
	public class ApiClient : ApiClientBase
	{
		readonly HttpClient _http = new HttpClient();
		readonly ISerializerFactory _serializer;
		readonly ApplicationErrorHandler _errorHandler;
		string _baseUrl;

		public ApiClient(string baseUrl, ISerializerFactory serializer, ApplicationErrorHandler errorHandler)
		{
			_baseUrl = baseUrl;
			_serializer = serializer;
			_errorHandler = errorHandler;
		}

		public void SetBaseUrl(string url) => _baseUrl = url;

		public override async Task<TRes> Post<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, CancellationToken ct)
		{
			while (true)
			{
				Exception error;
				try
				{
					using (var content = new ByteArrayContent(_serializer.SerializeToBytes(arg)))
					using (var response = await _http.PostAsync(_baseUrl.TrimEnd('/') + relativeUrl, content, ct).ConfigureAwait(false))
					{
						var bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (_errorHandler != null && _errorHandler.HasError(bytes))
							throw _errorHandler.ToException(bytes);
						if (!response.IsSuccessStatusCode)
							throw new NetworkClientException($"{methodName}: HTTP {(int)response.StatusCode}", (int)response.StatusCode >= 500);
						return _serializer.DeserializeFromBytes<TRes>(bytes);
					}
				}
				catch (HttpRequestException e)
				{
					error = new NetworkClientException(e.Message, true, e);
				}
				catch (Exception e) when (!(e is OperationCanceledException) || !ct.IsCancellationRequested)
				{
					error = e;
				}
				if (_errorHandler == null || !await _errorHandler.ConfirmRetryAsync(error).ConfigureAwait(false))
					throw error;
			}
		}

		public override void Dispose() => _http.Dispose();
	}

	/// <summary>サーバーの代わりに、メソッド名ごとに登録した処理で応答します。</summary>
	public class DummyApiClient : ApiClientBase
	{
		readonly Dictionary<string, DummyLogin> _logics = new Dictionary<string, DummyLogin>();

		public void AddDummyLogic(string methodName, DummyLogin logic) => _logics[methodName] = logic;

		public override async Task<TRes> Post<TReq, TRes>(string methodName, string relativeUrl, TReq arg, bool isSecure, CancellationToken ct)
		{
			if (!_logics.TryGetValue(methodName, out var logic))
				throw new NetworkClientException($"{methodName}: no dummy logic is registered", false);
			ct.ThrowIfCancellationRequested();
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
