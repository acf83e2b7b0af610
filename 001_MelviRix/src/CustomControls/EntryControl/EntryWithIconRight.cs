using Xamarin.Forms;

namespace MelviRix.CustomControls.EntryControl
{
    public class EntryWithIconRight : Entry
    {
        /// <summary>
        /// Backed by ImageProperty, which is registered under the name "ImageString", so bindings
        /// use that name.
        /// </summary>
        public string ImageString
        {
            get { return (string)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// Two-way by default, so changes made on the control flow back to the bound source.
        /// </summary>
        public static BindableProperty ImageProperty = BindableProperty.Create("ImageString", typeof(string), typeof(EntryWithIconRight), default(string), BindingMode.TwoWay, propertyChanged: ImageStringPropertyChanged);

        public EntryWithIconRight()
        {
        }

        static void ImageStringPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((EntryWithIconRight)bindable).ImageString = newValue?.ToString();
        }
    }
}
