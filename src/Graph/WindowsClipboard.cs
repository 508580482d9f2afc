using TextCopy;

namespace MSATools.Graph;

/// <summary>
/// Puts text on the system clipboard.
/// </summary>
internal static class WindowsClipboard
{
    public static void SetText(string text)
    {
        ClipboardService.SetText(text);
    }
}
