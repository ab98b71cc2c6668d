// Stand-in for the Unity engine (UnityEngine): loading assets by path from the game's Resources folder
// (Application.dataPath/Resources). Data files are read as TextAssets; a prefab is built from the component that the
// plain table Resources/Prefabs.tsv names for its path, or for a folder of art as "folder/*" (and the other components
// the row names after it, and in a third column the parameters of its Animator's controller); art and sound, which this tree does not hold, are blank
// placeholders named after their path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes) => this.bytes = bytes;

		public byte[] bytes { get; }

		public string text => System.Text.Encoding.UTF8.GetString(bytes);
	}

	public static class Resources
	{
		static readonly Dictionary<(Type, string), Object> _loaded = new Dictionary<(Type, string), Object>();
		static Dictionary<string, string[]> _prefabs;

		static string Folder => Path.Combine(Application.dataPath ?? "", "Resources");

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		/// <summary>The asset at <paramref name="path"/> (no extension), or null when there is none of that type.</summary>
		public static Object Load(string path, Type type)
		{
			if (_loaded.TryGetValue((type, path), out var asset))
				return asset;
			if (typeof(TextAsset).IsAssignableFrom(type))
				asset = ReadText(path);
			else if (type == typeof(GameObject) || type == typeof(Object))
			{
				asset = BuildPrefab(path);
				if (type == typeof(GameObject) && !(asset is GameObject))
					asset = null;
			}
			else
				asset = Prefabs.Placeholder<Object>(path, type);
			if (asset == null)
				Debug.LogWarning($"Resources: no {type.Name} at '{path}'");
			return _loaded[(type, path)] = asset;
		}

		/// <summary>
		/// The assets in the folder or sheet at <paramref name="path"/>. Sprite sheets are art, which this tree does not hold:
		/// a sheet is a blank placeholder of <see cref="PlaceholderSheetSize"/> sprites named "{sheet}_{index}", as Unity
		/// names the sprites it slices (the map chips are read by index); anything else is none.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			if (typeof(T) != typeof(Sprite))
				return new T[0];
			if (!_sheets.TryGetValue(path, out var sheet))
			{
				var name = Path.GetFileName(path);
				sheet = Enumerable.Range(0, PlaceholderSheetSize).Select(i =>
				{
					var sprite = Prefabs.Placeholder<Sprite>(path);
					sprite.name = name + "_" + i;
					return (Object)sprite;
				}).ToArray();
				_sheets[path] = sheet;
			}
			return sheet.Cast<T>().ToArray();
		}

		/// <summary>Sprites in a placeholder sheet (a 12 x 12 grid of chips, the largest sheet the code indexes).</summary>
		public const int PlaceholderSheetSize = 144;

		static readonly Dictionary<string, Object[]> _sheets = new Dictionary<string, Object[]>();

		static TextAsset ReadText(string path)
		{
			var folder = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			var name = Path.GetFileName(path);
			var file = Directory.Exists(folder)
				? Directory.GetFiles(folder).FirstOrDefault(x => Path.GetFileNameWithoutExtension(x) == name || Path.GetFileName(x) == name)
				: null;
			return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = path };
		}

		/// <summary>The table's row for the path, else the row "folder/*" of the nearest folder that holds it (art: blank ones).</summary>
		static string[] FindRow(string path)
		{
			if (_prefabs.TryGetValue(path, out var row))
				return row;
			for (var folder = Path.GetDirectoryName(path); !string.IsNullOrEmpty(folder); folder = Path.GetDirectoryName(folder))
				if (_prefabs.TryGetValue(folder + "/*", out row))
					return row;
			return null;
		}

		static Object BuildPrefab(string path)
		{
			if (_prefabs == null)
			{
				var table = Path.Combine(Folder, "Prefabs.tsv");
				_prefabs = File.Exists(table)
					? File.ReadAllLines(table).Select(x => x.Split('\t')).Where(x => x.Length >= 2 && !x[0].StartsWith("#")).ToDictionary(x => x[0], x => x)
					: new Dictionary<string, string[]>();
			}
			var row = FindRow(path);
			if (row == null)
				return null;
			var names = row[1].Split(' ');
			var type = Prefabs.FindType(names[0]);
			// a row whose type is an asset, not a component (an animation clip read as Object): a blank one of that type
			if (type != null && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
				return Prefabs.Placeholder<Object>(path, type);
			var prefab = Prefabs.Build(type, Path.GetFileName(path), names.Skip(1).Select(Prefabs.FindType).ToArray());
			if (row.Length > 2)
				prefab.GetComponent<Animator>().parameterNames = row[2].Split(' ');
			return prefab;
		}
	}
}
