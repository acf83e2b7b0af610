/*
 * A Xamarin.Forms view that makes the inner ActionButton behave as an on/off toggle shown only
 * through its border and text color. Each bindable property copies its value onto ActionButton in
 * a property-changed callback. IsSelected and both color properties all recolor through SetColor.
 * A click flips IsSelected, raises Clicked and then runs Command, but only while IsControlEnabled
 * is true. Turning IsControlEnabled off also clears the selection.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.CustomControls.ButtonControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToggleButton : ContentView
    {
        /// <summary>
        /// Command runs after each accepted click, once the toggle and the Clicked event are done.
        /// Its default is null, so a click with no command only toggles.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
          BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ToggleButton), default(ICommand));
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        /// <summary>
        /// Raised with the inner button's event arguments, before Command runs, and only when
        /// IsControlEnabled is true.
        /// </summary>
        public event EventHandler Clicked;


        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ToggleButton));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Two-way, so the toggle a click makes flows back to a bound source. Every change recolors
        /// the button for the new state.
        /// </summary>
        public static BindableProperty IsSelectedProperty = BindableProperty.Create("IsSelected", typeof(bool), typeof(ToggleButton),false,
            BindingMode.TwoWay, propertyChanged:(bindable,oldValue,newValue) =>
            {
                var control = (ToggleButton)bindable;
                control.SetColor(Convert.ToBoolean(newValue));
            });

        public bool IsSelected
        {
            get { return Convert.ToBoolean(GetValue(IsSelectedProperty)); }

            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Only the change to false does anything. It clears IsSelected and then applies the
        /// unselected colors again, so the button shows as unselected even if IsSelected was
        /// already false. Turning the property back to true does not restore the earlier selection.
        /// </summary>
        public static BindableProperty IsControlEnabledProperty = BindableProperty.Create("IsControlEnabled", typeof(bool), typeof(ToggleButton), true, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (ToggleButton)bindable;
                bool isEnabled = Convert.ToBoolean(newValue);
                if (!isEnabled)
                {
                    control.IsSelected = false;
                    control.SetColor(control.IsSelected);
                }
            });

        public bool IsControlEnabled
        {
            get { return Convert.ToBoolean(GetValue(IsControlEnabledProperty)); }

            set
            {
                SetValue(IsControlEnabledProperty, value);
            }
        }

        /// <summary>
        /// The margin is copied straight onto ActionButton rather than onto this view.
        /// </summary>
        public static BindableProperty ButtonMarginProperty = BindableProperty.Create(
            "ButtonMargin",
            typeof(Thickness),
            typeof(ToggleButton),
            new Thickness(0),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (ToggleButton)bindable;
                var margin = (Thickness)newValue;
                control.ActionButton.Margin = margin;
            });

        public Thickness ButtonMargin
        {
            get { return (Thickness)GetValue(ButtonMarginProperty); }

            set
            {
                SetValue(ButtonMarginProperty, value);
            }
        }

        /// <summary>
        /// Sets only the button's WidthRequest, not its height, plus a corner radius of one eighth
        /// of the value. Convert.ToInt32 rounds half to even: 30 gives 3.75, which becomes 4, and
        /// 20 gives 2.5, which becomes 2. Zero or negative values leave the button unchanged.
        /// </summary>
        public static BindableProperty DiameterProperty = BindableProperty.Create(
            "Diameter",
            typeof(double),
            typeof(ToggleButton),
            (double)30,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var height = Convert.ToDouble(newValue);
                if (height > 0)
                {
                    var control = (ToggleButton)bindable;
                    control.ActionButton.WidthRequest = height;
                    control.ActionButton.BorderRadius = Convert.ToInt32(height / 8);
                }
            });

        public double Diameter
        {
            get { return Convert.ToDouble(GetValue(DiameterProperty)); }

            set
            {
                SetValue(DiameterProperty, value);
            }
        }

        /// <summary>
        /// Zero or negative sizes are ignored, so the button keeps its last font size.
        /// </summary>
        public static BindableProperty FontSizeProperty = BindableProperty.Create(
            "FontSize",
            typeof(double),
            typeof(ToggleButton),
            12d,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var fsize = Convert.ToDouble(newValue);
                if (fsize > 0)
                {
                    var control = (ToggleButton)bindable;
                    control.ActionButton.FontSize = fsize;
                }
            });

        public double FontSize
        {
            get { return Convert.ToDouble(GetValue(FontSizeProperty)); }

            set
            {
                SetValue(FontSizeProperty, value);
            }
        }

        /// <summary>
        /// Recolors using the current selection, so the new color shows at once if the button is
        /// selected.
        /// </summary>
        public static BindableProperty SelectedColorProperty = BindableProperty.Create("SelectedColor", typeof(Color), typeof(ToggleButton), Color.Black,
         propertyChanged: (bindable, oldValue, newValue) =>
          {
              var control = (ToggleButton)bindable;
              control.SetColor(control.IsSelected);
          });

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }

            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }

        /// <summary>
        /// Same as SelectedColor. The new color appears at once only while the button is
        /// unselected.
        /// </summary>
        public static BindableProperty UnselectedColorProperty = BindableProperty.Create("UnselectedColor", typeof(Color), typeof(ToggleButton), Color.Gray,
           propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (ToggleButton)bindable;
                control.SetColor(control.IsSelected);
            });

        public Color UnselectedColor
        {
            get { return (Color)GetValue(UnselectedColorProperty); }

            set
            {
                SetValue(UnselectedColorProperty, value);
            }
        }

        /// <summary>
        /// The text is copied unchanged to the inner button, including null.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create("Text", typeof(String), typeof(ToggleButton), defaultValue: null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (ToggleButton)bindable;
                control.ActionButton.Text = (string)newValue;
            });

        public string Text
        {
            get { return (string)GetValue(TextProperty); }

            set
            {
                SetValue(TextProperty, value);
            }
        }

        public ToggleButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clicks do nothing while IsControlEnabled is false. The first SetColor uses the old
        /// state. Flipping IsSelected then fires that property's callback, which recolors for the
        /// new state, so the final colors match the new selection.
        /// </summary>
        private void ActionButton_Clicked(object sender, EventArgs e)
        {
            if (IsControlEnabled)
            {
                SetColor(IsSelected);
                IsSelected = !IsSelected;

                Clicked?.Invoke(this, e);
                // CanExecute is asked with null, while Execute receives CommandParameter.
                if (Command != null && Command.CanExecute(null))
                {
                    Command.Execute(CommandParameter);
                }
            }
        }

        /// <summary>
        /// Border and text always get the same color. The button's background is never touched.
        /// </summary>
        protected void SetColor(bool isSelected)
        {
            if (isSelected)
            {
                ActionButton.BorderColor = SelectedColor;
                ActionButton.TextColor = SelectedColor;
            }
            else
            {
                ActionButton.BorderColor = UnselectedColor;
                ActionButton.TextColor = UnselectedColor;
            }
        }
    }
}
