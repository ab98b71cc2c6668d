/*
 * Passes Unity's pause, resume and quit callbacks on as two observable streams, one for leaving
 * the app and one for coming back.
 */
using System;
using System.Reactive.Subjects;
using UnityEngine;

namespace BrateVo.DotRike.Pages
{
	/// <summary>
	/// アプリの中断と復帰 (Unity の OnApplicationPause / OnApplicationQuit) を知らせます。シーンのルートに置き、
	/// データバッグに ISuspend として置きます。
	/// </summary>
	public class ApplicationSuspend : MonoBehaviour, ISuspend
	{
		readonly Subject<Null> _returnFromSuspend = new Subject<Null>();
		readonly Subject<Null> _pausedOrQuitted = new Subject<Null>();

		public IObservable<Null> ReturnFromSuspend => _returnFromSuspend;

		public IObservable<Null> PausedOrQuitted => _pausedOrQuitted;

		/// <summary>
		/// A pause with paused set to true goes to PausedOrQuitted, and a resume goes to
		/// ReturnFromSuspend. Quitting also feeds PausedOrQuitted, so subscribers cannot tell a
		/// pause from a quit.
		/// </summary>
		void OnApplicationPause(bool paused)
		{
			if (paused)
				_pausedOrQuitted.OnNext(null);
			else
				_returnFromSuspend.OnNext(null);
		}

		void OnApplicationQuit()
		{
			_pausedOrQuitted.OnNext(null);
		}
	}
}
