using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// エラー Dialog の ViewModel
    /// </summary>
    public class ErrorDialogModel : BindableBase
    {
        /// <summary>
        /// エラー Dialog を初期化します
        /// </summary>
        ///
        /// <param name="title">
        /// タイトル
        /// </param>
        /// <param name="description">
        /// 説明
        /// </param>
        /// <param name="closeBtnLabel">
        /// 閉じるボタンのラベル
        /// </param>
        public ErrorDialogModel(string title, string description, string closeBtnLabel)
        {
            // The three strings are stored exactly as given, null included. The setters are
            // private and nothing else in this class assigns them, so they stay fixed after
            // construction.
            this.Title = title;
            this.Description = description;
            this.CloseBtnLabel = closeBtnLabel;
        }

        /// <summary>
        /// 取得: タイトル
        /// </summary>
        public string Title
        {
            get;
            private set;
        }

        /// <summary>
        /// 取得: 説明
        /// </summary>
        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// 取得: 閉じるボタンのラベル
        /// </summary>
        public string CloseBtnLabel
        {
            get;
            private set;
        }
    }
}
