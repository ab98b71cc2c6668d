/*
 * Bridges Unity's log callback to an Rx stream. A lazily created singleton subscribes to
 * logMessageReceived and turns each exception log entry into an UnhandledLogException pushed to
 * UnhandledException. Reset unhooks the callback and completes the subject, so the next read of
 * Current builds a fresh instance with a new subscription.
 */
using System;
using System.Reactive.Subjects;
using UnityEngine;

namespace GeneratedCommon.ApplicationModel
{
	/// <summary>
	/// アプリケーション全体で捕まえられなかった例外の流れ。Unity が記録した例外 (Update やコルーチンで投げられたもの、
	/// FireAndForget したタスクの失敗) を UnhandledException に流します。
	/// </summary>
	public class Application
	{
		static Application _current;

		readonly Subject<Exception> _unhandledException = new Subject<Exception>();

		Application()
		{
			UnityEngine.Application.logMessageReceived += OnLogMessageReceived;
		}

		/// <summary>今のアプリケーション (はじめて読んだときに作ります)。</summary>
		public static Application Current => _current ?? (_current = new Application());

		public IObservable<Exception> UnhandledException => _unhandledException;

		/// <summary>
		/// アプリケーションを終えます: Unity のログから外れ、UnhandledException の購読者を放します。次に Current を読むと
		/// 新しく作ります (シーンを作り直すとき、前のシーンの例外の受け手に流さないために)。
		/// </summary>
		public static void Reset()
		{
			var current = _current;
			_current = null;
			if (current == null)
				return;
			UnityEngine.Application.logMessageReceived -= current.OnLogMessageReceived;
			current._unhandledException.OnCompleted();
		}

		void OnLogMessageReceived(string condition, string stackTrace, LogType type)
		{
			// Only Exception-type entries pass. Errors, warnings, asserts and plain logs are
			// ignored.
			if (type == LogType.Exception)
				_unhandledException.OnNext(new UnhandledLogException(condition, stackTrace));
		}
	}

	/// <summary>Unity のログに記録された例外 (元の例外はなく、メッセージとスタックトレースだけが分かります)。</summary>
	public class UnhandledLogException : Exception
	{
		readonly string _stackTrace;

		public UnhandledLogException(string message, string stackTrace) : base(message)
		{
			_stackTrace = stackTrace;
		}

		/// <summary>
		/// Returns the trace text Unity logged, because a base Exception that was never thrown has
		/// no stack trace of its own.
		/// </summary>
		public override string StackTrace => _stackTrace;
	}
}
