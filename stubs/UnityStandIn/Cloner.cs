// Stand-in for the Unity engine: Object.Instantiate. Copies a GameObject tree as Unity does: new components whose
// serialized fields (public or [SerializeField]; every field of the engine's own components) are copied, with
// references into the copied tree pointing at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	static class Cloner
	{
		static readonly Assembly Engine = typeof(Object).Assembly;

		public static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(original, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			foreach (var go in copy.transform.SelfAndDescendants())
			{
				go.gameObject.isAsset = false;
				PlayerLoop.Register(go.gameObject);
			}
			parent?.AttachChild(copy.transform);
			if (copy.activeInHierarchy)
				PlayerLoop.ActiveChanged(copy, true);
			return copy;
		}

		public static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			copy.name = original.name;
			return copy;
		}

		static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name, true);
			if (!original.activeSelf)
				copy.SetActive(false);
			if (original.transform is RectTransform)
				copy.ReplaceTransform();
			copy.transform.CopyFrom(original.transform);
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (var c in original.components.Skip(1))
			{
				var component = (Component)Activator.CreateInstance(c.GetType(), true);
				component.owner = copy;
				copy.components.Add(component);
				map[c] = component;
			}
			foreach (Transform child in original.transform)
				copy.transform.AttachChild(CopyTree(child.gameObject, map).transform);
			return copy;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
			{
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.DeclaringType == typeof(Component) || !IsSerialized(field))
						continue;
					var value = Copy(field.GetValue(from), field.FieldType, map, out var keep);
					if (!keep)
						field.SetValue(to, value);
				}
			}
		}

		/// <summary>Engine components keep all their state; a game component only its public and [SerializeField] fields.</summary>
		internal static bool IsSerialized(FieldInfo field) =>
			field.DeclaringType.Assembly == Engine || field.IsPublic || field.IsDefined(typeof(SerializeField));

		/// <summary>A type of the game's code (built against the engine), not of the engine or the base library.</summary>
		internal static bool IsGameType(Type type)
		{
			if (!GameAssemblies.TryGetValue(type.Assembly, out var game))
				GameAssemblies[type.Assembly] = game = type.Assembly != Engine && type.Assembly.GetReferencedAssemblies().Any(x => x.Name == Engine.GetName().Name);
			return game;
		}

		static readonly Dictionary<Assembly, bool> GameAssemblies = new Dictionary<Assembly, bool>();

		/// <summary>A [Serializable] struct or class of the game's that Unity stores field by field inside a component.</summary>
		internal static bool IsRecord(Type type) =>
			type.IsSerializable && !type.IsEnum && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && IsGameType(type);

		/// <summary>The value for the copy; <paramref name="keep"/> when the copy keeps what its constructor gave it.</summary>
		static object Copy(object value, Type type, Dictionary<Object, Object> map, out bool keep)
		{
			keep = false;
			switch (value)
			{
				case null:
				case string _:
					return value;
				case Object obj:
					return map.TryGetValue(obj, out var mapped) ? mapped : obj;
				case Array array:
					var element = array.GetType().GetElementType();
					var newArray = Array.CreateInstance(element, array.Length);
					for (var i = 0; i < array.Length; i++)
						newArray.SetValue(Copy(array.GetValue(i), element, map, out _), i);
					return newArray;
				case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var newList = (IList)Activator.CreateInstance(value.GetType());
					foreach (var item in list)
						newList.Add(Copy(item, value.GetType().GetGenericArguments()[0], map, out _));
					return newList;
			}
			var valueType = value.GetType();
			if (valueType.IsValueType && !IsRecord(valueType))
				return value;
			if (valueType.IsSerializable && !typeof(Delegate).IsAssignableFrom(valueType))
			{
				var copy = Activator.CreateInstance(valueType, true);
				CopyFields(value, copy, map);
				return copy;
			}
			keep = true;
			return null;
		}
	}
}
