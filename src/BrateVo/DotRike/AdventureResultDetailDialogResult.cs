/*
 * Lists the two outcomes of an adventure result detail dialog: Close or Replay.
 */
namespace BrateVo.DotRike
{
    public enum AdventureResultDetailDialogResult
    {
        Close,
        Replay
    }
}
