/*
 * Holds the body text of a document text row, set only through the constructor.
 */
namespace BrateVo.DotRike.Pages
{
    using GeneratedCommon.Data;

    public class DocumentItemTextContentModel: BindableBase
    {
        public DocumentItemTextContentModel(string text)
        {
            this.Text = text;
        }

        public string Text { get; private set; }
    }
}
