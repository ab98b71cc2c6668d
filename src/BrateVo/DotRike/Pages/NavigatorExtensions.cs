/*
 * Returns the current page's dialog group, creating one when the page's data bag has none. Returns
 * null when the current page is not a PageViewBase<MainScene>.
 */
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike.Pages
{
    public static class MainSceneDialogExtensions
    {
        public static DialogGroup GetCurrentPageDialogGroup(this MainScene mainScene)
        {
            var page = mainScene.GroupNavigator.CurrentPage as PageViewBase<MainScene>;
            if (page == null) return null;

            var dialogs = page.GetDataBagValue<DialogGroup>();
            if (dialogs == null) dialogs = page.CreateDialogGroup();

            return dialogs;
        }
    }
}
