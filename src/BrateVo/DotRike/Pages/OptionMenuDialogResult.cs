/*
 * Outcomes of the option menu dialog, with None as the zero default.
 */
namespace BrateVo.DotRike.Pages
{
    public enum OptionMenuDialogResult
    {
        None,
        ChangeLanguageAndStartUp,
        BackStartup,
        Opening,
        Ending,
        DisplayTotalDungeonPlayTime
    }
}
