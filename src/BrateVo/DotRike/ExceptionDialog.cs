/*
 * Declares the three results of an exception dialog, with None as the zero default.
 */
namespace BrateVo.DotRike
{
    public enum ExceptionDialogResult
    {
        None,
        DeleteDungeonInterruptionDataAndLogout,
        Logout
    }
}
