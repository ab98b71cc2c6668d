/*
 * Abstracts a folder of named files and subfolders: callers read and write whole byte arrays or
 * streams by file name and open nested folders as further IStorage instances.
 */
using System.Collections.Generic;
using System.IO;

namespace WelneLio.Storage
{
	/// <summary>名前の付いたファイルとサブフォルダーを持つフォルダーです。</summary>
	public interface IStorage
	{
		IStorage OpenFolder(string name);
		IEnumerable<string> GetFiles();
		bool Exists(string file);
		Stream OpenRead(string file);
		Stream OpenWrite(string file);
		byte[] ReadBytes(string file);
		void Write(string file, byte[] data);
		void Delete(string file);
		/// <summary>このフォルダーを削除します。</summary>
		void Delete();
		/// <summary>このフォルダーの中身を全て削除します。</summary>
		void DeleteAll();
	}
}
