/*
 * Holds one table's records in memory with an index by Id. The records come either straight from
 * an array or from Load. Load reads a serialized copy from storage when a sidecar version file
 * matches the requested version; otherwise it fetches, writes both files and keeps the result.
 * Every fill goes through SetItems, which swaps the array and the index together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;
using WelneLio.Storage;

namespace GeneratedCommon.Common
{
	/// <summary>
	/// マスタ 1 テーブル分のレコードを持ちます。<see cref="Load"/> は、ストレージに同じ版のキャッシュがあればそれを、
	/// なければ取得したものをキャッシュして使います。配列から作ったものはその配列をそのまま持ちます。
	/// </summary>
	public class CacheManager<T> : IInventory<T> where T : IIdentifiable
	{
		readonly Func<string, CancellationToken, Task<T[]>> _fetch;
		readonly ISerializerFactory _serializer;
		readonly Func<T[], T[]> _onLoaded;
		readonly IStorage _storage;
		readonly string _name;
		T[] _items = new T[0];
		Dictionary<Identity, T> _index = new Dictionary<Identity, T>();

		public CacheManager(T[] items) => SetItems(items);

		public CacheManager(Func<string, CancellationToken, Task<T[]>> fetch, ISerializerFactory serializer, Func<T[], T[]> onLoaded, IStorage storage, string name)
		{
			_fetch = fetch;
			_serializer = serializer;
			_onLoaded = onLoaded;
			_storage = storage;
			_name = name;
		}

		string VersionFile => _name + ".version";

		public IEnumerable<T> Items => _items;

		public T GetItem(Identity id) => _index.TryGetValue(id, out var item) ? item : default;

		public async Task Load(string version, CancellationToken ct)
		{
			// An instance built from an array has neither, so Load leaves its items as they are.
			if (_fetch == null && _storage == null)
				return;
			T[] items;
			// The cache is used only for a non-empty version equal to the stored UTF-8 version
			// text. For example, stored "12" with requested "12" reads storage, while requested
			// "13" fetches again.
			if (!string.IsNullOrEmpty(version) && _storage != null && _storage.Exists(_name) && _storage.Exists(VersionFile)
				&& Encoding.UTF8.GetString(_storage.ReadBytes(VersionFile)) == version)
			{
				items = _serializer.DeserializeFromBytes<T[]>(_storage.ReadBytes(_name));
			}
			else
			{
				items = await _fetch(version, ct).ConfigureAwait(false);
				if (_storage != null)
				{
					_storage.Write(_name, _serializer.SerializeToBytes(items));
					// A null version is stored as empty text, which never matches later, because
					// an empty version always skips the cache.
					_storage.Write(VersionFile, Encoding.UTF8.GetBytes(version ?? ""));
				}
			}
			SetItems(_onLoaded != null ? _onLoaded(items) : items);
		}

		public void ClearStorage()
		{
			if (_storage == null)
				return;
			if (_storage.Exists(_name))
				_storage.Delete(_name);
			if (_storage.Exists(VersionFile))
				_storage.Delete(VersionFile);
		}

		public void ClearMemory() => SetItems(new T[0]);

		void SetItems(T[] items)
		{
			var index = new Dictionary<Identity, T>();
			// With duplicate Ids the first record wins in the index, while Items still holds every
			// record.
			foreach (var item in items)
				if (!index.ContainsKey(item.Id))
					index.Add(item.Id, item);
			_items = items;
			_index = index;
		}
	}

	public static class CommonDelegates
	{
		public static readonly Action Empty = () => { };
	}
}
