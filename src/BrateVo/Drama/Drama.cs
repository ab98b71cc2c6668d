/*
 * Plain container; neither Title nor Procedures is checked for null.
 */
using System.Collections.Generic;

namespace BrateVo.Drama
{
	/// <summary>再生するドラマ全体です。手続き (Procedure) を順に再生します。</summary>
	public class Drama
	{
		public string Title { get; set; }

		public IEnumerable<Procedure> Procedures { get; set; }
	}
}
