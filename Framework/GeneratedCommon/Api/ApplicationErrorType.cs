/*
 * Lists the kinds of application error the client reacts to, from account actions to error-dialog
 * categories; only the first member is numbered (1), so inserting a member shifts every later
 * value.
 */
namespace GeneratedCommon.Api {
	/// <summary>アプリケーションエラーのタイプを表します。</summary>
	public enum ApplicationErrorType {
		/// <summary>アカウントをログアウトします。</summary>
		Logout = 1,
		/// <summary>アカウントを再同期します。</summary>
		Synchronize,
		/// <summary>アプリケーションはアップデートを必要としています。</summary>
		Update,
		/// <summary>再試行します。</summary>
		Retry,
		/// <summary>再セッションを確立します。</summary>
		Resession,
		/// <summary>データベースは初期化されています。</summary>
		ShouldInitialize,
		/// <summary>何もしません。</summary>
		None
		#region for App Layer
		, ContactCustomerSupport, MustInitialize, UpdateMaster, Quit
		#endregion
		#region for the client's error dialog (ExceptionHandler, IAPManager)
		, Unexpected, NotExist, IdValidation, SessionExpired, AssetAge, ConcurrentLogin, Maintenance, Other, Updating, Regulation,
		/// <summary>
		/// These last two members take the highest values, 22 and 23.
		/// </summary>
		InAppPurchaseError, InAppPurchaseNotInitializedError
		#endregion
	}
}
