namespace GeneratedCommon.Api {
	/// <summary>アプリケーションエラーメッセージのコードを表します。</summary>
	public enum ApplicationErrorMessageCode {
		/// <summary>一般的なメッセージです。</summary>
		Any = 0,
		
		/// <summary>切断を報告するメッセージです。</summary>
		Disconnected = 1,
		
		/// <summary>アプリケーションのアップデートを報告するメッセージです。</summary>
		UpdateRequired,
	}
}
