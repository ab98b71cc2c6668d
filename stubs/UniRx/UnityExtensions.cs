// Stand-in for UniRx (namespace UniRx): observables over Unity UI events (UnityEventExtensions,
// UnityUIComponentExtensions), over System.Reactive. Not UniRx's code; only what the project calls.
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
	public static class UnityEventExtensions
	{
		/// <summary>Each invocation of the event, while subscribed.</summary>
		public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent) =>
			Observable.Create<T>(observer =>
			{
				UnityAction<T> listener = observer.OnNext;
				unityEvent.AddListener(listener);
				return Disposable.Create(() => unityEvent.RemoveListener(listener));
			});
	}

	public static class UnityUIComponentExtensions
	{
		/// <summary>Each click of the button.</summary>
		public static IObservable<Unit> OnClickAsObservable(this Button button) =>
			Observable.Create<Unit>(observer =>
			{
				UnityAction listener = () => observer.OnNext(Unit.Default);
				button.onClick.AddListener(listener);
				return Disposable.Create(() => button.onClick.RemoveListener(listener));
			});

		/// <summary>The slider's current value on subscribing, then each change.</summary>
		public static IObservable<float> OnValueChangedAsObservable(this Slider slider) =>
			Observable.Create<float>(observer =>
			{
				observer.OnNext(slider.value);
				return slider.onValueChanged.AsObservable().Subscribe(observer);
			});
	}
}
