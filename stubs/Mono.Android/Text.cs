// Stand-in for Mono.Android's Android.Text and Android.Util: input types, HTML to plain text,
// the log (to the console) and display metrics.
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        ClassNumber = 2,
        TextVariationEmailAddress = 32,
        NumberFlagSigned = 4096,
        NumberFlagDecimal = 8192,
        TextFlagNoSuggestions = 524288
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0
    }

    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public class SpannedString : Java.Lang.Object, ISpanned
    {
        readonly string _text;

        public SpannedString(string text) { _text = text ?? string.Empty; }

        public override string ToString() => _text;
    }

    public static class Html
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        /// <summary>
        /// The text of the markup: line and paragraph breaks become new lines, tags go, entities
        /// are decoded.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            var text = source ?? string.Empty;
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</(p|div|h[1-6]|li)>", "\n\n", RegexOptions.IgnoreCase);
            // All tags go without leaving styling, links or images behind, so the result holds no
            // spans, unlike Android's Html.fromHtml, which returns styled text.
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            text = WebUtility.HtmlDecode(text).Trim('\n', ' ');
            return new SpannedString(text);
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Sp = 2
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 3f;
        public float ScaledDensity { get; set; } = 3f;
    }

    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            Console.WriteLine(level + "/" + tag + ": " + msg);
            return 0;
        }

        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
    }
}
