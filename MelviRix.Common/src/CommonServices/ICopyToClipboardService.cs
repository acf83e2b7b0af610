/*
 * Declares a clipboard service that takes a string and returns a string.
 */
namespace MelviRix.Common.CommonServices
{
    public interface ICopyToClipboardService
    {
        string CopyTextFromClipboard(string item);
    }
}
