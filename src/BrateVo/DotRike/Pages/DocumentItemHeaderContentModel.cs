/*
 * Holds the heading text for a document row; Title is set only by the constructor.
 */
namespace BrateVo.DotRike.Pages
{
    using GeneratedCommon.Data;

    public class DocumentItemHeaderContentModel: BindableBase
    {
        public DocumentItemHeaderContentModel(string title)
        {
            this.Title = title;
        }

        public string Title { get; private set; }
    }
}
