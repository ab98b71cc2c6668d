/*
 * Builds the debug overlay text from the enabled options and tracks whether the debug button
 * shows. Reading Text recomputes FPS as frames over unscaled seconds since the last measurement,
 * so the sampling interval is however often the view reads it. Changes to the option flags show up
 * only after Invalidate or on the next read of Text.
 */
using System;
using System.ComponentModel;
using System.Text;
using BrateVo.DotRike.Game;
using GeneratedCommon.Data;
using UnityEngine;

namespace BrateVo.DotRike.Development
{
	/// <summary>
	/// 画面の隅に出すデバッグ情報 (FPS・使用メモリ・ビルド番号) とデバッグボタンのモデルです。
	/// </summary>
	public class DebugInfoViewModel : BindableBase
	{
		static readonly PropertyChangedEventArgs ShowDebugButtonProperty = new PropertyChangedEventArgs(nameof(ShowDebugButton));

		struct NotifyRecord
		{
			public bool ShowDebugButton;
			public string Text;
		}

		NotifyRecord _value;

		readonly GameModel _game;

		int _lastFrameCount;
		float _lastTime;
		float _fps;

		public DebugInfoViewModel(GameModel game)
		{
			_game = game;
			// Starting marks for the first FPS sample.
			_lastFrameCount = Time.frameCount;
			_lastTime = Time.unscaledTime;
			Invalidate();
		}

		/// <summary>デバッグボタンを出すか (IsDebug のとき)。</summary>
		public bool ShowDebugButton
		{
			get { return _value.ShowDebugButton; }
			private set { SetProperty(ref _value.ShowDebugButton, value, ShowDebugButtonProperty); }
		}

		/// <summary>表示する情報。読むたびに前回からの FPS を測り直します。</summary>
		public string Text
		{
			get
			{
				UpdateText();
				return _value.Text;
			}
		}

		/// <summary>デバッグボタンを出すか (はじめは出します。デバッグ設定で消せます)。</summary>
		public bool IsDebug { get; set; } = true;

		/// <summary>FPS を出すか。</summary>
		public bool IsFps { get; set; }

		/// <summary>使用メモリを出すか。</summary>
		public bool IsMemoryUsage { get; set; }

		/// <summary>ビルド番号を出すか。</summary>
		public bool IsBuildNumber { get; set; }

		/// <summary>設定の変更を表示に反映します。</summary>
		public void Invalidate()
		{
			ShowDebugButton = IsDebug;
			UpdateText();
		}

		/// <summary>デバッグ情報ダイアログのモデル。</summary>
		public DebugInfoDialogModel GetDebugInfoDialogModel()
		{
			return new DebugInfoDialogModel(_game, this);
		}

		void UpdateText()
		{
			var frames = Time.frameCount - _lastFrameCount;
			var seconds = Time.unscaledTime - _lastTime;
			// Skipped when no unscaled time has passed, for example two reads in one frame. This
			// avoids dividing by zero and keeps the last FPS.
			if (seconds > 0)
			{
				// For example, 30 frames over 0.5 s gives 60.0.
				_fps = frames / seconds;
				_lastFrameCount = Time.frameCount;
				_lastTime = Time.unscaledTime;
			}

			var builder = new StringBuilder();
			if (IsFps)
			{
				builder.AppendLine($"FPS : {_fps:0.0}");
			}
			if (IsMemoryUsage)
			{
				// Shows managed heap bytes from GC.GetTotalMemory, without forcing a collection,
				// in MiB. For example, 52,428,800 bytes prints 50.0MB.
				builder.AppendLine($"Memory : {GC.GetTotalMemory(false) / (1024f * 1024f):0.0}MB");
			}
			if (IsBuildNumber)
			{
				builder.AppendLine($"Build : {Application.version} ({BuildNumber.GetBuildNumber()})");
			}
			var text = builder.ToString().TrimEnd();
			// Raises a change only when the text differs, so steady readings send no notification.
			if (_value.Text != text)
			{
				_value.Text = text;
				OnPropertyChanged(nameof(Text));
			}
		}
	}
}
