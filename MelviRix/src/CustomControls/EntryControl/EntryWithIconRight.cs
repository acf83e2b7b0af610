/*
 * Adds a two-way bindable ImageString to an Entry. Its change callback writes the new value back
 * as a string.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.EntryControl
{
    public class EntryWithIconRight : Entry
    {
        /// <summary>
        /// Backed by ImageStringProperty.
        /// </summary>
        public string ImageString
        {
            get { return (string)GetValue(ImageStringProperty); }
            set { SetValue(ImageStringProperty, value); }
        }

        /// <summary>
        /// Defaults to null and binds two-way.
        /// </summary>
        public static BindableProperty ImageStringProperty = BindableProperty.Create("ImageString", typeof(string), typeof(EntryWithIconRight), default(string), BindingMode.TwoWay, propertyChanged: ImageStringPropertyChanged);

        public EntryWithIconRight()
        {
        }

        /// <summary>
        /// Writing back an equal value changes nothing, and Xamarin.Forms raises no change callback
        /// for an unchanged value, so the call does not recurse.
        /// </summary>
        static void ImageStringPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((EntryWithIconRight)bindable).ImageString = newValue?.ToString();
        }
    }
}
