using Xamarin.Forms;

namespace MelviRix.Behaviours
{
    /// <summary>
    /// The cut the max-length behaviours share.
    /// </summary>
    internal static class MaxLengthText
    {
        public static void Truncate(InputView view, string text, int maxLength)
        {
            if (text != null && maxLength >= 0 && text.Length > maxLength)
                view.Text = text.Substring(0, maxLength);
        }
    }
}
