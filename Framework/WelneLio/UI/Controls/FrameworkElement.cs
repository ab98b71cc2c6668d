/*
 * Base MonoBehaviour for views. Unity's Awake, Start, OnDisable and OnDestroy are forwarded to
 * overridable hooks, and Start completes a task that SetDataContextAsync waits on. Setting
 * DataContext disposes the old model's subscriptions, detaches from the old model and attaches to
 * the new one, relaying its PropertyChanged through SourcePropertyChangedEvent. A value stored
 * with SetDataBagValue is found from the same GameObject and from every object below it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using UnityEngine;
using WelneLio.ComponentModel;
using WelneLio.Timer;

namespace WelneLio.UI.Controls
{
	/// <summary>
	/// ビューの基底 (MonoBehaviour)。DataContext (ビューモデル) とその変更通知、データバッグ (親の要素に置いた値を子孫が
	/// 型とキーで引くサービスロケーター)、Unity のライフサイクルから呼ぶ *Internal フックを持ちます。
	/// </summary>
	public abstract class FrameworkElement : MonoBehaviour, IAudioConsumer
	{
		readonly Dictionary<(Type, string), object> _dataBag = new Dictionary<(Type, string), object>();
		readonly Subject<object> _dataContextChanged = new Subject<object>();
		readonly Subject<EventPattern<PropertyChangedEventArgs>> _sourcePropertyChanged = new Subject<EventPattern<PropertyChangedEventArgs>>();
		readonly CancellationTokenSource _destroyed = new CancellationTokenSource();
		object _dataContext;

		/// <summary>表示するビューモデル。変えると前のモデルの DataContextDisposables を破棄して DataContextChanged を流します。</summary>
		public object DataContext
		{
			get => _dataContext;
			set
			{
				// Assigning the same instance does nothing, so subscriptions tied to it are not
				// torn down and rebuilt.
				if (ReferenceEquals(_dataContext, value))
					return;
				// Timers and subscriptions of the old model end here, before OnDataContextChanged
				// builds new ones for the new model.
				DataContextDisposables.Dispose();
				DataContextDisposables = new CompositeDisposable();
				Release(_dataContext);
				_dataContext = value;
				if (value is INotifyPropertyChanged source)
					source.PropertyChanged += OnSourcePropertyChanged;
				(value as DisposeOnDetachingBindableBase)?.Attach();
				OnDataContextChanged(value);
				_dataContextChanged.OnNext(value);
			}
		}

		/// <summary>
		/// DataContext を設定します。要素がまだ Start していなければ、Start (StartInternal と OnInitialized) のあと、
		/// 一緒に作られた子の要素も Start してから設定します。設定し終えると完了します。
		/// </summary>
		public async Task SetDataContextAsync(object dataContext)
		{
			await _started.Task;
			DataContext = dataContext;
		}

		/// <summary>
		/// RunContinuationsAsynchronously keeps TrySetResult in Start from running the waiting
		/// SetDataContextAsync inline; the assignment is posted and happens only after Start has
		/// returned.
		/// </summary>
		readonly TaskCompletionSource<object> _started = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);

		public IObservable<object> DataContextChanged => _dataContextChanged;

		/// <summary>今の DataContext の PropertyChanged。</summary>
		public IObservable<EventPattern<PropertyChangedEventArgs>> SourcePropertyChangedEvent => _sourcePropertyChanged;

		/// <summary>DataContext が変わるときに破棄されます。</summary>
		public CompositeDisposable DataContextDisposables { get; private set; } = new CompositeDisposable();

		/// <summary>要素が破棄されるときに破棄されます。</summary>
		public CompositeDisposable Disposables { get; } = new CompositeDisposable();

		/// <summary>要素が破棄されるとキャンセルされます。</summary>
		protected CancellationToken DestroyToken => _destroyed.Token;

		/// <summary>この要素か親の要素のデータバッグにある値。なければ default。</summary>
		public T GetDataBagValue<T>() => GetDataBagValue<T>(null);

		public T GetDataBagValue<T>(string key)
		{
			// this == null uses Unity's check, so a destroyed element returns default without
			// touching transform. Every FrameworkElement on each object from here up to the root
			// is checked, and the nearest hit wins. The key is the exact type T: a value stored as
			// a subclass is not found under its base type.
			for (var t = this == null ? null : transform; t != null; t = t.parent)
				foreach (var element in t.GetComponents<FrameworkElement>())
					if (element._dataBag.TryGetValue((typeof(T), key), out var value))
						return (T)value;
			return default;
		}

		/// <summary>この要素と子孫から引ける値を置きます。</summary>
		public void SetDataBagValue<T>(T value, string key = null) => _dataBag[(typeof(T), key)] = value;

		/// <summary>DataContext が変わるまで、interval ごとに action を実行します。</summary>
		protected void AddIntervalUpdateForDataContext(Action action, TimeSpan interval, bool runNow = false) =>
			DataContextDisposables.Add(IntervalUpdater.Start(action, interval, ErrorHandlingMethod.StopTimer, runNow));

		/// <summary>seconds 秒 (ゲーム時間) 待ちます。要素が破棄されるとキャンセルされます。</summary>
		protected Task Delay(int seconds) => TaskHelper.Delay(seconds, this, DestroyToken);

		protected virtual void AwakeInternal()
		{
		}

		protected virtual void StartInternal()
		{
		}

		/// <summary>StartInternal の後に呼ばれます。ct は要素が破棄されるとキャンセルされます。</summary>
		protected virtual void OnInitialized(CancellationToken ct)
		{
		}

		/// <summary>ダイアログやページが表示されたあとに実行する処理。</summary>
		protected virtual Task StartAsync(CancellationToken ct) => Task.CompletedTask;

		internal Task RunStartAsync(CancellationToken ct) => StartAsync(ct);

		protected virtual void OnDisableInternal()
		{
		}

		protected virtual void OnDestroyInternal()
		{
		}

		/// <summary>破棄されるときに OnDestroyInternal の後で実行する処理。</summary>
		protected virtual Task OnDestroyAsync() => Task.CompletedTask;

		private protected virtual void OnDataContextChanged(object dataContext)
		{
		}

		void Awake() => AwakeInternal();

		void Start()
		{
			StartInternal();
			// _started is completed last, so a DataContext waiting in SetDataContextAsync is
			// assigned only after both StartInternal and OnInitialized have run.
			OnInitialized(DestroyToken);
			_started.TrySetResult(null);
		}

		void OnDisable() => OnDisableInternal();

		void OnDestroy()
		{
			// The hooks run before the cancel, so OnDestroyInternal and the synchronous part of
			// OnDestroyAsync still see an uncancelled DestroyToken.
			OnDestroyInternal();
			OnDestroyAsync().FireAndForget();
			_destroyed.Cancel();
			DataContextDisposables.Dispose();
			Disposables.Dispose();
			Release(_dataContext);
			// The model is dropped without raising OnDataContextChanged or DataContextChanged.
			_dataContext = null;
		}

		void Release(object dataContext)
		{
			if (dataContext is INotifyPropertyChanged source)
				source.PropertyChanged -= OnSourcePropertyChanged;
			(dataContext as DisposeOnDetachingBindableBase)?.Detach();
		}

		void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e) =>
			_sourcePropertyChanged.OnNext(new EventPattern<PropertyChangedEventArgs>(sender, e));
	}
}
