/*
 * Holds a button row's caption and target URL, both fixed by the constructor; the view shows
 * Label, and click handlers read Url.
 */
namespace BrateVo.DotRike.Pages
{
    using GeneratedCommon.Data;

    public class DocumentItemOpenUrlButtonContentModel: BindableBase
    {
        public DocumentItemOpenUrlButtonContentModel(string label, string url)
        {
            this.Label = label;
            this.Url = url;
        }

        public string Label { get; private set; }

        public string Url { get; private set; }
    }
}
