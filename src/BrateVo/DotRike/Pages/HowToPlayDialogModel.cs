/*
 * Carries the help dialog's title and its document items. Both are fixed at construction, and the
 * dialog converts the items into rows.
 */
namespace BrateVo.DotRike.Pages
{
    using GeneratedCommon.Data;

    public class HowToPlayDialogModel: BindableBase
    {
        public HowToPlayDialogModel(string title, DocumentItem[] items)
        {
            this.Title = title;
            this.DocumentItems = items;
        }

        public string Title { get; private set; }

        public DocumentItem[] DocumentItems { get; private set; }
    }
}
