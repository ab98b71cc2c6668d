/*
 * Immutable data for one credits block: a heading, the names under it, and the top padding the
 * view applies above it.
 */
namespace BrateVo.DotRike.Pages.Home
{
    public class CreditTitleContentModel
    {
        /// <summary>
        /// Padding falls back to 160 when it is omitted.
        /// </summary>
        public CreditTitleContentModel(string title, string[] list, int padding = 160)
        {
            this.Title = title;
            this.List = list;
            this.Padding = padding;
        }

        public string Title
        {
            get;
            private set;
        }

        public string[] List
        {
            get;
            private set;
        }

        public int Padding
        {
            get;
            private set;
        }
    }
}
