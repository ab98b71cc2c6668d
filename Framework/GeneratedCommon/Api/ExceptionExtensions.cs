/*
 * Renders an exception chain as text by following InnerException links, writing the type name,
 * message and stack trace of each exception.
 */
using System;
using System.Text;

namespace GeneratedCommon.Api
{
	public static partial class ExceptionExtensions
	{
		/// <summary>例外と、その内側の例外すべての型・メッセージ・スタックトレース。</summary>
		public static string ToStringRecursive(this Exception e)
		{
			var text = new StringBuilder();
			for (var x = e; x != null; x = x.InnerException)
			{
				if (x != e)
					text.AppendLine("---- inner exception ----");
				text.AppendLine(x.GetType().FullName + ": " + x.Message);
				if (x.StackTrace != null)
					text.AppendLine(x.StackTrace);
				// An AggregateException with several inners can't be followed through one
				// InnerException link. Each inner is rendered recursively instead, and the walk
				// stops.
				if (x is AggregateException aggregate && aggregate.InnerExceptions.Count > 1)
				{
					foreach (var inner in aggregate.InnerExceptions)
						text.Append(inner.ToStringRecursive());
					break;
				}
			}
			return text.ToString();
		}
	}
}
