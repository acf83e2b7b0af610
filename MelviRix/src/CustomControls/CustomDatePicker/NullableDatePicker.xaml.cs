/*
 * Wraps a date picker in a ContentView and exposes a nullable date and a focus trigger as bindable
 * properties. Setting NullableDate copies non-null values into the inner picker, and setting
 * IsFocus asks the inner picker to take focus.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.CustomControls.CustomDatePicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NullableDatePicker : ContentView
    {
        #region "Parameter Declaration"

        /// <summary>
        /// Null is the default, and assigning null leaves the inner picker's shown date unchanged,
        /// because only non-null values are copied across.
        /// </summary>
        public static BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate), typeof(System.DateTime?), typeof(NullableDatePicker), defaultValue: null,
           propertyChanged: (bindable, oldValue, newValue) =>
           {
               System.DateTime? dtValue =(System.DateTime?)(newValue);
               NullableDatePicker ndp = (NullableDatePicker)bindable;
               if (dtValue != null)
               {
                   ndp.NullableDatePickerControl.Date = (System.DateTime)dtValue;
               }
           });
        /// <summary>
        /// Setting this runs the change callback above only when the value differs from the current
        /// one.
        /// </summary>
        public System.DateTime? NullableDate
        {
            get { return (System.DateTime?)(GetValue(NullableDateProperty)); }
            set { SetValue(NullableDateProperty, value); }
        }

        public static BindableProperty IsFocusProperty = BindableProperty.Create(nameof(IsFocus), typeof(bool), typeof(NullableDatePicker), defaultValue: false,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var v = (bool)newValue;
                var ctrl = (NullableDatePicker)bindable;
                ctrl.NullableDatePickerControl.Focused += (ss, ee) =>
                   {
                       ctrl.NullableDatePickerControl.Unfocused += (ss1, ee1) =>
                          {
                              ctrl.NullableDatePickerControl.Focused -= (ss2, ee2) => { };
                          };
                   };
                // Focus() runs on every change of the value, whether it goes to true or to false.
                ctrl.NullableDatePickerControl.Focus();
            });
        public bool IsFocus
        {
            get { return (bool)GetValue(IsFocusProperty); }
            set { SetValue(IsFocusProperty, value); }
        }

        #endregion

        public NullableDatePicker()
        {
            // Builds the XAML-defined children, including NullableDatePickerControl, which both
            // property callbacks use.
            InitializeComponent();
        }
    }
}
