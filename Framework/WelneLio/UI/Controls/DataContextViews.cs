/*
 * Maps view-model types to view types and their prefabs. Find scans the assembly of
 * FrameworkElement once for concrete views tagged with [DataContextType], then walks the model's
 * base types until a view of the requested kind appears. Prefab caches the built prefab per view
 * type, and Create instantiates one under a parent and hands it the model asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Tasks;
using UnityEngine;

namespace WelneLio.UI.Controls
{
	/// <summary>
	/// ビューモデルの型から、それを [DataContextType] に持つビューのプレハブを引きます (Unity ではシーンやプレハブに
	/// 置かれたテンプレートの役目)。
	/// </summary>
	public static class DataContextViews
	{
		static ILookup<Type, Type> _views;
		static readonly Dictionary<Type, GameObject> _prefabs = new Dictionary<Type, GameObject>();

		/// <summary>modelType (なければその基底型) を表示する viewBase 型のビュー。</summary>
		public static Type Find(Type modelType, Type viewBase)
		{
			// The lookup is built on first use and kept from then on. Sorting by full name makes
			// the FirstOrDefault fallback pick the same view on every run when several match.
			_views = _views ?? typeof(FrameworkElement).Assembly.GetTypes()
				.Where(x => !x.IsAbstract && typeof(FrameworkElement).IsAssignableFrom(x))
				.SelectMany(x => x.GetCustomAttributes(typeof(DataContextTypeAttribute), false).Select(a => (model: ((DataContextTypeAttribute)a).DataContextType, view: x)))
				.OrderBy(x => x.view.FullName, StringComparer.Ordinal)
				.ToLookup(x => x.model, x => x.view);
			// The exact model type is tried first, so a view made for it wins over one for a base
			// type; a derived model without a view of its own reuses its base model's view.
			for (var t = modelType; t != null; t = t.BaseType)
			{
				// 同じモデルのビューが二つあれば、モデルの名前から "Model" を除いた名前のもの (XxxModel → Xxx) を選びます。
				var views = _views[t].Where(viewBase.IsAssignableFrom).ToList();
				var view = views.FirstOrDefault(x => x.Name + "Model" == t.Name) ?? views.FirstOrDefault();
				if (view != null)
					return view;
			}
			throw new InvalidOperationException($"No {viewBase.Name} has [DataContextType(typeof({modelType.Name}))]");
		}

		/// <summary>viewType のビューのプレハブ (Instantiate して使います)。</summary>
		public static GameObject Prefab(Type viewType)
		{
			// A cached prefab that Unity has destroyed compares equal to null, so it is built
			// again rather than returned.
			if (!_prefabs.TryGetValue(viewType, out var prefab) || prefab == null)
				_prefabs[viewType] = prefab = UnityStandIn.Prefabs.Build(viewType);
			return prefab;
		}

		/// <summary>model を表示するビューを parent の下に作ります。DataContext はビューが Start したあとに設定されます。</summary>
		public static T Create<T>(object model, Transform parent, Type viewType = null) where T : FrameworkElement
		{
			// An explicit viewType skips Find, so the model's type is not checked against that
			// view.
			var go = UnityEngine.Object.Instantiate(Prefab(viewType ?? Find(model.GetType(), typeof(T))), parent);
			var view = (T)go.GetComponent(viewType ?? typeof(T));
			view.SetDataContextAsync(model).FireAndForget();
			return view;
		}
	}
}
