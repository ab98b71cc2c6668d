// Stand-in for UniRx (namespace UniRx.Triggers): trigger components that turn Unity messages and UI events into
// observables (ObservableEventTrigger, the disable trigger, ObservableTriggerExtensions), over System.Reactive.
// Not UniRx's code; only what the project calls.
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
	/// <summary>Pushes each pointer click on its object; completes when destroyed.</summary>
	public class ObservableEventTrigger : MonoBehaviour, IPointerClickHandler
	{
		Subject<PointerEventData> _onPointerClick;

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData) => _onPointerClick?.OnNext(eventData);

		public IObservable<PointerEventData> OnPointerClickAsObservable() =>
			_onPointerClick ?? (_onPointerClick = new Subject<PointerEventData>());

		void OnDestroy() => _onPointerClick?.OnCompleted();
	}

	/// <summary>Pushes each OnDisable of its object; completes when destroyed.</summary>
	sealed class ObservableDisableTrigger : MonoBehaviour
	{
		Subject<Unit> _onDisable;

		public IObservable<Unit> OnDisableAsObservable() => _onDisable ?? (_onDisable = new Subject<Unit>());

		void OnDisable() => _onDisable?.OnNext(Unit.Default);

		void OnDestroy() => _onDisable?.OnCompleted();
	}

	public static class ObservableTriggerExtensions
	{
		/// <summary>Each pointer click on the component's object (through a trigger component added to it).</summary>
		public static IObservable<PointerEventData> OnPointerClickAsObservable(this UIBehaviour component)
		{
			if (component == null || component.gameObject == null)
				return Observable.Empty<PointerEventData>();
			return GetOrAdd<ObservableEventTrigger>(component.gameObject).OnPointerClickAsObservable();
		}

		/// <summary>Each time the component's object is disabled (through a trigger component added to it).</summary>
		public static IObservable<Unit> OnDisableAsObservable(this Component component)
		{
			if (component == null || component.gameObject == null)
				return Observable.Empty<Unit>();
			return GetOrAdd<ObservableDisableTrigger>(component.gameObject).OnDisableAsObservable();
		}

		static T GetOrAdd<T>(GameObject gameObject) where T : Component
		{
			var trigger = gameObject.GetComponent<T>();
			return trigger != null ? trigger : gameObject.AddComponent<T>();
		}
	}
}
