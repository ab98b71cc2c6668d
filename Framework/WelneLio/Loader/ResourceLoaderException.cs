/*
 * Exception for a resource that could not be found; the requested path is kept in Url and in the
 * message.
 */
using System;

namespace WelneLio.Loader
{
	/// <summary>資源を読み込めなかったときの例外です。</summary>
	public class ResourceLoaderException : Exception
	{
		public string Url { get; }

		public ResourceLoaderException(string url, Exception innerException = null)
			: base($"Resource not found: {url}", innerException)
		{
			Url = url;
		}
	}
}
