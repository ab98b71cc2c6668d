// Stand-in for the Unity engine: prefabs and art as Unity would load them from the game's asset bundles, which this
// tree does not hold. A prefab is an object holding the view's component, with every serialized reference to an
// engine object filled by a blank child named after the field, and the components that the plain table
// Resources/Components.tsv says a component is built with (a CommonButton sits on a Button); art and sound are blank
// placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public static class Prefabs
	{
		static (string table, ILookup<string, Type> lookup) _companions;

		/// <summary>A prefab (not in the scene; <see cref="Object.Instantiate{T}(T)"/> puts a copy there) holding <paramref name="component"/>.</summary>
		public static GameObject Build(Type component, string name = null)
		{
			var go = new GameObject(name ?? component.Name, true);
			go.ReplaceTransform();
			Fill(Add(go, component), new HashSet<Type> { component });
			return go;
		}

		/// <summary>A blank asset (sprite, clip …) named after its path.</summary>
		public static T Placeholder<T>(string path, Type type = null) where T : Object => (T)Placeholder(type ?? typeof(T), path);

		static Object Placeholder(Type type, string path)
		{
			var asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path;
			return asset;
		}

		/// <summary>Adds the component and, first, the components it is built with (Resources/Components.tsv).</summary>
		static Component Add(GameObject go, Type type)
		{
			var table = Path.Combine(Application.dataPath ?? "", "Resources", "Components.tsv");
			if (_companions.table != table)
			{
				_companions.table = table;
				_companions.lookup = (File.Exists(table) ? File.ReadAllLines(table) : new string[0])
					.Select(x => x.Split('\t'))
					.Where(x => x.Length == 2 && !x[0].StartsWith("#"))
					.SelectMany(x => x[1].Split(' ').Select(c => (type: x[0], companion: c)))
					.ToLookup(x => x.type, x => FindType(x.companion));
			}
			for (var t = type; t != null; t = t.BaseType)
				foreach (var companion in _companions.lookup[t.FullName])
					if (go.GetComponent(companion) == null)
						go.AddComponent(companion);
			return go.AddComponent(type);
		}

		/// <summary>A component type by its full name, in any loaded assembly.</summary>
		public static Type FindType(string fullName) =>
			AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(fullName)).FirstOrDefault(x => x != null)
			?? throw new TypeLoadException($"no type {fullName}");

		static void Fill(Component component, HashSet<Type> path)
		{
			for (var type = component.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Cloner.IsSerialized(field) || field.GetValue(component) != null)
						continue;
					var value = Make(field.FieldType, field.Name, component.transform, path);
					if (value != null)
						field.SetValue(component, value);
				}
			}
		}

		static object Make(Type type, string name, Transform parent, HashSet<Type> path)
		{
			if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
				return Array.CreateInstance(type.GetElementType(), 0);
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Object))
				return null;
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
				return Placeholder(type, name);
			var child = new GameObject(name.TrimStart('_'), true);
			child.ReplaceTransform();
			parent.AttachChild(child.transform);
			if (type == typeof(GameObject))
				return child;
			if (typeof(Transform).IsAssignableFrom(type))
				return child.transform;
			var component = Add(child, type);
			if (path.Add(type))
			{
				Fill(component, path);
				path.Remove(type);
			}
			return component;
		}
	}
}
