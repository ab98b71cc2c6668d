// Stand-in for the Unity engine: prefabs and art as Unity would load them from the game's asset bundles, which this
// tree does not hold. A prefab is an object holding the view's component, with every serialized reference to an
// engine object filled by a blank child named after the field (also inside a serializable struct or class of the
// game's), and the components that the plain table Resources/Components.tsv says a component is built with (a
// CommonButton sits on a Button) or a field's object holds (for a field of an abstract type, the first is the concrete
// component Unity's prefab has), or under which other field's object it sits ("in _field") or whether it is on that
// object ("on _field"); a serialized array or
// list has the number of elements that Resources/Components.tsv gives for the field (none if it gives none), under one
// object holding the components the table names for the field (the ToggleGroup of tabs); a scroll view has its
// viewport and scroll bar and scrolls the list view beside it, and a slider has its fill image; art and sound are
// blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public static class Prefabs
	{
		static (string table, ILookup<string, Type> lookup, Dictionary<string, int> counts, Dictionary<string, string> places) _companions;

		/// <summary>A prefab (not in the scene; <see cref="Object.Instantiate{T}(T)"/> puts a copy there) holding <paramref name="component"/>.</summary>
		public static GameObject Build(Type component, string name = null, params Type[] with)
		{
			var go = new GameObject(name ?? component.Name, true);
			go.ReplaceTransform();
			foreach (var other in with)
				Fill(Add(go, other), new HashSet<Type> { other });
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
			ReadTable();
			for (var t = type; t != null; t = t.BaseType)
				foreach (var companion in _companions.lookup[t.FullName])
					if (go.GetComponent(companion) == null)
						go.AddComponent(companion);
			return go.AddComponent(type);
		}

		/// <summary>Reads Resources/Components.tsv: "type → companion components" rows, "type.field → element count" rows and
		/// "type.field → in otherField" or "on otherField" rows (the field's object sits under, or is, the other field's object).</summary>
		static void ReadTable()
		{
			var table = Path.Combine(Application.dataPath ?? "", "Resources", "Components.tsv");
			if (_companions.table == table)
				return;
			var rows = (File.Exists(table) ? File.ReadAllLines(table) : new string[0])
				.Select(x => x.Split('\t'))
				.Where(x => x.Length == 2 && !x[0].StartsWith("#"))
				.ToArray();
			var counts = rows.Where(x => int.TryParse(x[1], out _)).ToArray();
			var places = rows.Where(x => x[1].StartsWith("in ") || x[1].StartsWith("on ")).ToArray();
			_companions = (table,
				rows.Except(counts).Except(places).SelectMany(x => x[1].Split(' ').Select(c => (type: x[0], companion: c)))
					.ToLookup(x => x.type, x => FindType(x.companion)),
				counts.ToDictionary(x => x[0], x => int.Parse(x[1])),
				places.ToDictionary(x => x[0], x => x[1]));
		}

		/// <summary>A component type by its full name, in any loaded assembly.</summary>
		public static Type FindType(string fullName) =>
			AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(fullName)).FirstOrDefault(x => x != null)
			?? throw new TypeLoadException($"no type {fullName}");

		static void Fill(Component component, HashSet<Type> path)
		{
			FillFields(component, component.transform, path, "");
			var listView = Fields(component).FirstOrDefault(x => IsA(x.GetType(), "WelneLio.UI.Controls.ListView")) as Component;
			foreach (var scroll in Fields(component).OfType<ScrollRect>())
			{
				if (scroll.content == null && listView != null)
					scroll.content = listView.transform as RectTransform;
				scroll.viewport = scroll.viewport ?? (RectTransform)Make(typeof(RectTransform), "Viewport", scroll.transform, path, null);
				scroll.verticalScrollbar = scroll.verticalScrollbar ?? (Scrollbar)Make(typeof(Scrollbar), "Scrollbar Vertical", scroll.transform, path, null);
			}
			foreach (var slider in Fields(component).OfType<Slider>().Where(x => x.fillRect == null))
				slider.fillRect = (RectTransform)((Image)Make(typeof(Image), "Fill", slider.transform, path, null)).transform;
		}

		/// <summary>Fills the serialized fields of a component, or of a serializable struct or class that it holds.</summary>
		static void FillFields(object target, Transform parent, HashSet<Type> path, string prefix)
		{
			for (var type = target.GetType(); type != null && Cloner.IsGameType(type); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var value = field.GetValue(target);
					if (!Cloner.IsSerialized(field) || value != null && !Cloner.IsRecord(field.FieldType))
						continue;
					var key = $"{type.FullName}.{field.Name}";
					var other = _companions.places.TryGetValue(key, out var row)
						? type.GetField(row.Substring(3), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target) : null;
					var place = (other as GameObject)?.transform ?? (other as Component)?.transform;
					value = place != null && row.StartsWith("on ") ? Add(place.gameObject, field.FieldType)
						: Make(field.FieldType, prefix + field.Name, place ?? parent, path, key, value);
					if (value != null)
						field.SetValue(target, value);
				}
			}
		}

		static IEnumerable<object> Fields(Component component) =>
			component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(Cloner.IsSerialized).Select(x => x.GetValue(component)).Where(x => x != null);

		static bool IsA(Type type, string fullName) => type != null && (type.FullName == fullName || IsA(type.BaseType, fullName));

		static object Make(Type type, string name, Transform parent, HashSet<Type> path, string key, object record = null)
		{
			if (Cloner.IsRecord(type))
			{
				record = record ?? Activator.CreateInstance(type, true);
				FillFields(record, parent, path, name);
				return record;
			}
			var element = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null && (typeof(Object).IsAssignableFrom(element) || Cloner.IsRecord(element)))
			{
				_companions.counts.TryGetValue(key, out var count);
				var holder = key != null && _companions.lookup[key].Any() ? (Transform)Make(typeof(Transform), name, parent, path, key) : parent;
				var elements = Array.CreateInstance(element, count);
				for (var i = 0; i < count; i++)
					elements.SetValue(Make(element, $"{name}{i}", holder, path, null), i);
				return type.IsArray ? elements : Activator.CreateInstance(type, elements);
			}
			var onField = key == null ? Type.EmptyTypes : _companions.lookup[key].ToArray();
			if (type.IsAbstract)
				type = onField.FirstOrDefault(type.IsAssignableFrom) ?? type;
			if (!typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Object))
				return null;
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
				return Placeholder(type, name);
			var child = new GameObject(name.TrimStart('_'), true);
			child.ReplaceTransform();
			parent.AttachChild(child.transform);
			foreach (var other in onField.Where(x => !type.IsAssignableFrom(x)))
			{
				var extra = Add(child, other);
				if (path.Add(other))
				{
					Fill(extra, path);
					path.Remove(other);
				}
			}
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
