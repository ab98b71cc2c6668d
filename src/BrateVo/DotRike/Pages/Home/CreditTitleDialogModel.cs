/*
 * Holds the fixed credits shown by CreditTitleDialog and whether that dialog runs in
 * automatic-only mode.
 */
using System.ComponentModel;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages.Home
{
    public class CreditTitleDialogModel : DisposeOnDetachingBindableBase
    {
        /// <summary>
        /// When isAutomaticOnly is true, the dialog hides its close button, ignores drags and
        /// closes by itself after scrolling.
        /// </summary>
        public CreditTitleDialogModel(bool isAutomaticOnly)
        {
            IsAutomaticOnly = isAutomaticOnly;
        }

        /// <summary>
        /// Built for each model instance, in display order. Entries given 300 or 540 get more space
        /// above them than the default of 160.
        /// </summary>
        public CreditTitleContentModel[] ContentModels = new[]
        {
            new CreditTitleContentModel("Main Programmer",
                new[] { "Alex Morgan" }),
            new CreditTitleContentModel("Programmers",
                new[] { "Sam Rivera", "Jamie Hollis", "Taylor Brooks", "Jordan Vale" }),
            new CreditTitleContentModel("Dotter(PixelArt)",
                new[] { "Casey Marsh" }, 300),
            new CreditTitleContentModel("Character Designer",
                new[] { "Riley" }),
            new CreditTitleContentModel("Assistant Map Designer",
                new[] { "Morgan Hale" }),
            new CreditTitleContentModel("Technical Artist",
                new[] { "Drew Carter" }),
            new CreditTitleContentModel("Music Composer",
                new[] { "Prof.Avery" }, 300),
            new CreditTitleContentModel("Special Thanks",
                new[] { "Blake Reed" }, 300),
            new CreditTitleContentModel("Producer & Director",
                new[] { "Quinn Harper" }, 540),
            new CreditTitleContentModel("Produced by",
                new[] { "Example Studio, Inc." }, 540),
        };

        public bool IsAutomaticOnly { get; private set; }
    }
}
