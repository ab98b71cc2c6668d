/*
 * Tries each child provider in order and returns the first successful load. Only
 * ResourceLoaderException moves on to the next child; any other error propagates at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WelneLio.Loader;

namespace WelneLio.Resource
{
	/// <summary>子を順に試し、最初に読み込めたものを返します。</summary>
	public class ResourceProviderGroup : IResourceProvider
	{
		public IList<IResourceProvider> Children { get; } = new List<IResourceProvider>();

		public async Task<T> LoadAsync<T>(string path)
		{
			ResourceLoaderException last = null;
			foreach (var child in Children)
			{
				try
				{
					return await child.LoadAsync<T>(path);
				}
				catch (ResourceLoaderException e)
				{
					last = e;
				}
			}
			// This throws the last child's failure, or a new exception for the path when there are
			// no children.
			throw last ?? new ResourceLoaderException(path);
		}
	}

	/// <summary>資源の読み込み先をまとめます (<see cref="ResourceProviderGroup"/>)。</summary>
	public class ResourceManager : ResourceProviderGroup
	{
	}
}
