/*
 * Implements IStorage on a directory of the local file system, plus a string key-value store on
 * top of any IStorage. The directory is created only by the write methods, so listing, reading and
 * deleting in a folder never written see it as empty or missing. LocalFolderKeyValueStorage keeps
 * each key as one UTF-8 file named by the key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WelneLio.Storage
{
	/// <summary>ローカルのファイルシステムのフォルダーです。フォルダーは書き込むときに作られます。</summary>
	public class LocalFolderStorage : IStorage
	{
		readonly string _path;

		public LocalFolderStorage(string path) => _path = path;

		string PathOf(string name) => Path.Combine(_path, name);

		/// <summary>
		/// The child is just a longer path; nothing is created until something is written into it.
		/// </summary>
		public IStorage OpenFolder(string name) => new LocalFolderStorage(PathOf(name));

		/// <summary>
		/// A folder that does not exist yet lists nothing instead of throwing; only file names are
		/// returned, not subfolders.
		/// </summary>
		public IEnumerable<string> GetFiles() => Directory.Exists(_path) ? Directory.GetFiles(_path).Select(Path.GetFileName) : Enumerable.Empty<string>();

		/// <summary>その名前のファイルかフォルダーがあるか。</summary>
		public bool Exists(string file) => File.Exists(PathOf(file)) || Directory.Exists(PathOf(file));

		public Stream OpenRead(string file) => File.OpenRead(PathOf(file));

		public Stream OpenWrite(string file)
		{
			// Creating the directory first lets a write succeed in a folder that so far exists
			// only as a path; File.Create empties an existing file.
			Directory.CreateDirectory(_path);
			return File.Create(PathOf(file));
		}

		public byte[] ReadBytes(string file) => File.ReadAllBytes(PathOf(file));

		public void Write(string file, byte[] data)
		{
			Directory.CreateDirectory(_path);
			File.WriteAllBytes(PathOf(file), data);
		}

		public void Delete(string file)
		{
			// A subfolder is removed with everything in it; a name that matches neither a folder
			// nor a file is ignored.
			if (Directory.Exists(PathOf(file)))
				Directory.Delete(PathOf(file), true);
			else if (File.Exists(PathOf(file)))
				File.Delete(PathOf(file));
		}

		public void Delete()
		{
			if (Directory.Exists(_path))
				Directory.Delete(_path, true);
		}

		public void DeleteAll()
		{
			// Unlike Delete(), this empties the folder but leaves the folder itself in place.
			if (!Directory.Exists(_path))
				return;
			foreach (var file in Directory.GetFiles(_path))
				File.Delete(file);
			foreach (var folder in Directory.GetDirectories(_path))
				Directory.Delete(folder, true);
		}
	}

	/// <summary>キーごとに 1 ファイルで文字列を保存します。</summary>
	public class LocalFolderKeyValueStorage
	{
		readonly IStorage _folder;

		public LocalFolderKeyValueStorage(IStorage folder) => _folder = folder;

		/// <summary><paramref name="key"/> の値。書かれていなければ null。</summary>
		public string Read(string key) => _folder.Exists(key) ? System.Text.Encoding.UTF8.GetString(_folder.ReadBytes(key)) : null;

		/// <summary>
		/// A null value is stored as an empty file, so a later Read returns "" rather than null.
		/// </summary>
		public void Write(string key, string value) => _folder.Write(key, System.Text.Encoding.UTF8.GetBytes(value ?? ""));
	}
}
