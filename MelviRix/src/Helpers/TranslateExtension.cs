using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Helpers
{
    /// <summary>
    /// XAML markup extension {translate:Translate KEY}: gives the string stored under Text in the
    /// string resources, in the culture of AppResources.Culture when the view is built.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;

            return new MessageHelper().GetMessage(Text);
        }
    }
}
