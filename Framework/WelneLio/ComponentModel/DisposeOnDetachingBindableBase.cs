using System;
using System.Reactive.Disposables;
using GeneratedCommon.Data;
using WelneLio.Timer;

namespace WelneLio.ComponentModel
{
	/// <summary>
	/// ビューに付いている間だけ働くビューモデル。最初のビューが付くと OnFirstAttaching (ここでゲームモデルを購読します)、
	/// 最後のビューが外れると OnLastDetaching を呼び、Disposables を破棄します。また付けば新しい Disposables で始めます。
	/// </summary>
	public abstract class DisposeOnDetachingBindableBase : BindableBase
	{
		int _attachCount;

		protected CompositeDisposable Disposables { get; private set; } = new CompositeDisposable();

		protected virtual void OnFirstAttaching()
		{
		}

		protected virtual void OnLastDetaching()
		{
		}

		/// <summary>付いている間、すぐと、そのあと interval ごとに update を実行します (ビューは付いたときから今の値を出します)。</summary>
		protected void AddIntervalUpdate(Action update, TimeSpan interval) =>
			Disposables.Add(IntervalUpdater.Start(update, interval, ErrorHandlingMethod.StopTimer, true));

		/// <summary>ビューが DataContext にこのモデルを取ったとき (FrameworkElement が呼びます)。</summary>
		internal void Attach()
		{
			if (_attachCount++ > 0)
				return;
			if (Disposables.IsDisposed)
				Disposables = new CompositeDisposable();
			OnFirstAttaching();
		}

		/// <summary>ビューが DataContext からこのモデルを外したとき。</summary>
		internal void Detach()
		{
			if (_attachCount == 0 || --_attachCount > 0)
				return;
			OnLastDetaching();
			Disposables.Dispose();
		}
	}
}
