/*
 * Saves one SyncResult as the file SyncResult.dat1 inside the SyncResult subfolder. It serializes
 * the result to bytes and AES-encrypts them when a non-empty key is given. Load reverses these
 * steps; a file that cannot be read, decrypted or deserialized is deleted and its exception is
 * rethrown, so the next load starts with no save.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using GeneratedCommon.Serialization;
using WelneLio.Storage;
using BrateVo.DotRike.Game.Storages;

namespace BrateVo.DotRike.Game
{
	/// <summary>
	/// <see cref="SyncResult"/>を、暗号化したファイルとして指定ストレージに格納します。
	/// </summary>
	public class SyncResultStorage
	{
		private const string DataFileExtensions = ".dat1";
		private AesCryptography _aesCryptography;
		private ISerializerFactory _serializer;

		public IStorage Storage { get; }

		public SyncResultStorage(IStorage storage, ISerializerFactory serializer, string aesKey = null)
		{
			_serializer = serializer;
			Storage = storage.OpenFolder(StorageFolderNames.SyncResultKey);

			// With a null or empty key, data is written and read as plain serialized bytes.
			if (!string.IsNullOrEmpty(aesKey))
			{
				_aesCryptography = new AesCryptography(aesKey);
			}
			_filePath = $"{StorageFolderNames.SyncResultKey}{DataFileExtensions}";
		}

		private readonly string _filePath;

		public SyncResult Load()
		{
			if (Storage.Exists(_filePath))
			{
				Exception exception = null;
				using (var stream = Storage.OpenRead(_filePath))
				{
					try
					{
						var reader = new BinaryReader(stream);
						byte[] bytes = reader.ReadBytes((int) stream.Length);
						// An empty file is not passed to decryption and counts as no saved data.
						if (_aesCryptography != null && bytes.Length != 0)
						{
							bytes = _aesCryptography.Decrypt(bytes);
						}
						if (bytes.Length == 0)
						{
							return null;
						}

						return _serializer.DeserializeFromBytes<SyncResult>(bytes);
					}
					catch (Exception e)
					{
						exception = e;
					}
				}

				// Deletion runs here, after the read stream has been disposed, so the file is no
				// longer open.
				Clear();
				throw exception;
			}

			return null;
		}
		public void Save(SyncResult result)
		{
			using (var stream = Storage.OpenWrite(_filePath))
			{
				var writer = new BinaryWriter(stream);
				var bytes = _serializer.SerializeToBytes(result);
				writer.Write(_aesCryptography==null ? bytes : _aesCryptography.Encrypt(bytes));
			}
		}

		internal void Clear()
		{
			Storage.Delete(_filePath);
		}

		/// <summary>
		/// Unlike the instance Clear, this removes every file in the SyncResult folder of the given
		/// storage, and does nothing if that folder is absent.
		/// </summary>
		public static void Clear(IStorage storage)
		{
			if (storage.Exists(StorageFolderNames.SyncResultKey))
			{
				storage.OpenFolder(StorageFolderNames.SyncResultKey).DeleteAll();
			}
		}
	}
}
