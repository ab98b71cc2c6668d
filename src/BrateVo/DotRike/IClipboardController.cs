/*
 * Declares one method that copies a given string to the clipboard.
 */
namespace BrateVo.DotRike
{
    public interface IClipboardController
    {
        void CopyToClipboard(string text);
    }
}
