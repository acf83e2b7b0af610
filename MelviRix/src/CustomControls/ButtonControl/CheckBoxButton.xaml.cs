/*
 * A tappable check box view. IsSelected is a two-way bindable flag whose change callback repaints
 * the icon and title through SetCheck, and Text is copied into the title label. Each tap flips
 * IsSelected, then raises Tapped, then runs the bound Command with CommandParameter when the
 * command reports it can execute.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace MelviRix.CustomControls.ButtonControl
{
    public partial class CheckBoxButton : ContentView
    {
        #region ICommand property  

        public static readonly BindableProperty CommandProperty =
        BindableProperty.Create("Command", typeof(ICommand), typeof(CheckBoxButton), null, BindingMode.OneWay);

        public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create("CommandParameter", typeof(object), typeof(CheckBoxButton), null, BindingMode.OneWay);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        #endregion
        public event EventHandler Tapped;
        /// <summary>
        /// Two-way, so the toggle made on a tap flows back to a bound source. The callback runs
        /// only when the stored value changes, so it repaints on each real change.
        /// </summary>
        public static BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CheckBoxButton), false, BindingMode.TwoWay, null, ((bindable, oldValue, newValue) =>
        {
            ((CheckBoxButton)bindable).SetCheck((bool)newValue);
        }));

        public bool IsSelected
        {
            get
            {
                return Convert.ToBoolean(GetValue(IsSelectedProperty));
            }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// The change callback writes the new string straight into the ItemTitle label, so the
        /// label follows later changes to Text.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBoxButton), null, BindingMode.OneWay, null, ((bindable, oldValue, newValue) =>
        {

            ((CheckBoxButton)bindable).ItemTitle.Text = (string)newValue;
        }));
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                SetValue(TextProperty, value);
            }
        }
        public CheckBoxButton()
        {
            InitializeComponent();
           
           
        }
        /// <summary>
        /// Selected paints icon and title in the blue hex color and unselected paints them black.
        /// Each branch sets its own glyph, and the icon stays visible in both states.
        /// </summary>
        protected void SetCheck(bool isSelected)
        {
            if (isSelected)
            {
                checkIcon.Text = "\uf17d";
                checkIcon.IsVisible = true;
                checkIcon.TextColor = Color.FromHex("#0076FF");
                this.ItemTitle.TextColor = Color.FromHex("#0076FF");
            }
            else
            {
                checkIcon.Text = "\uf18a";
                checkIcon.TextColor = Color.Black;
                checkIcon.IsVisible = true; 
                this.ItemTitle.TextColor = Color.Black;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Paints the state from before the tap. The toggle below then fires the IsSelected
            // callback, which repaints with the new value: false becomes true and the view ends
            // selected.
            SetCheck(IsSelected);

            IsSelected = !IsSelected;
            if (Tapped != null)
            {
                Tapped?.Invoke(this, e);
            }
            // Runs after the Tapped handlers, so both of them see the IsSelected value that has
            // already flipped.
            if (Command != null && Command.CanExecute(null))
            {
                Command.Execute(CommandParameter);
            }
        }
    }

}
