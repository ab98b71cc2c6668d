/*
 * Writes game-logic messages to the Unity console at log, warning or error level, with the
 * category in brackets in front when one is set.
 */
using UnityEngine;

namespace InGame
{
	/// <summary>ゲームロジックの記録 (マスターデータの不備など) を Unity のログに出します。</summary>
	public class Logger
	{
		readonly string _category;

		public Logger(string category = null)
		{
			_category = category;
		}

		public void Log(string format, params object[] args)
		{
			Debug.Log(Format(format, args));
		}

		public void Warning(string format, params object[] args)
		{
			Debug.LogWarning(Format(format, args));
		}

		public void Error(string format, params object[] args)
		{
			Debug.LogError(Format(format, args));
		}

		string Format(string format, object[] args)
		{
			// Without args the format string is used as is, so braces in a plain message are never
			// parsed.
			var message = args == null || args.Length == 0 ? format : string.Format(format, args);
			return string.IsNullOrEmpty(_category) ? message : "[" + _category + "] " + message;
		}
	}
}
