// Stand-in for the Unity engine: prefabs and art as Unity would load them from the game's asset bundles, which this
// tree does not hold. A prefab is an object holding the view's component, with every serialized reference to an
// engine object filled by a blank child named after the field; art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
	public static class Prefabs
	{
		/// <summary>A prefab (not in the scene; <see cref="Object.Instantiate{T}(T)"/> puts a copy there) holding <paramref name="component"/>.</summary>
		public static GameObject Build(Type component, string name = null)
		{
			var go = new GameObject(name ?? component.Name, true);
			go.ReplaceTransform();
			Fill(go.AddComponent(component), new HashSet<Type> { component });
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
			var component = child.AddComponent(type);
			if (path.Add(type))
			{
				Fill(component, path);
				path.Remove(type);
			}
			return component;
		}
	}
}
