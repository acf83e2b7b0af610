/*
 * DatePicker that turns each DateSelected event into a call to the bindable DateChosenCommand,
 * passing the DateChangedEventArgs as the parameter.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace MelviRix.CustomControls.Picker
{
    public class StandardDatePicker : DatePicker
    {
        public StandardDatePicker()
        {
            // Subscribed in the constructor, so each instance forwards selections for its whole
            // lifetime.
            DateSelected += DatePicker_Selected;
        }

        public static BindableProperty DateChosenCommandProperty =
          BindableProperty.Create(nameof(DateChosenCommand),
          typeof(ICommand),
          typeof(StandardDatePicker), null);

        public ICommand DateChosenCommand
        {
            get { return (ICommand)GetValue(DateChosenCommandProperty); }
            set { SetValue(DateChosenCommandProperty, value); }
        }

        void DatePicker_Selected(object sender, DateChangedEventArgs e)
        {
            // With no command bound, the selection is simply dropped; CanExecute is never
            // consulted before Execute.
            if (DateChosenCommand != null)
            {
                DateChosenCommand.Execute(e);
            }
        }
    }
}
