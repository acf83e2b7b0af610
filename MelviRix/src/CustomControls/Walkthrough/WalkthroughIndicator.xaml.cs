/*
 * Draws a row of dot labels, one per tab, and marks the dot at the current position. A change to
 * either TabCount or TabPositionIndex runs a callback that reads the other property and calls
 * Init, which rebuilds the whole row. Because each call reads both current values, the two
 * properties can be set in either order.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace MelviRix.CustomControls.Walkthrough
{

    public partial class WalkthroughIndicator : ContentView
    {
        public static readonly BindableProperty TabPositionIndexProperty =
            BindableProperty.Create("TabPositionIndex", typeof(Int32), typeof(WalkthroughIndicator), default(Int32),
                BindingMode.TwoWay, null, null, (bindable, oldValue, newValue) =>
                {
                    WalkthroughIndicator indicatorBringer = (WalkthroughIndicator)bindable;
                    Int32 Count = indicatorBringer.TabCount;
                    Int32 Position = Convert.ToInt32(newValue);
                    WalkthroughIndicator.Init(indicatorBringer, Count, Position);
                });

        public static readonly BindableProperty TabCountProperty =
            BindableProperty.Create("TabCount", typeof(Int32), typeof(WalkthroughIndicator), default(Int32),
                BindingMode.TwoWay, null, null, (bindable, oldValue, newValue) =>
                {
                    WalkthroughIndicator indicatorBringer = (WalkthroughIndicator)bindable;
                    Int32 Count = Convert.ToInt32(newValue);
                    Int32 Position = indicatorBringer.TabPositionIndex;
                    WalkthroughIndicator.Init(indicatorBringer, Count, Position);
                });

        public WalkthroughIndicator()
        {
            InitializeComponent();
        }

        public ICommand TapIndicatorCommand { get; set; }

        public Int32 TabPositionIndex
        {
            get => Convert.ToInt32(GetValue(TabPositionIndexProperty));
            set => SetValue(TabPositionIndexProperty, value);
        }

        public Int32 TabCount
        {
            get => Convert.ToInt32(GetValue(TabCountProperty));
            set => SetValue(TabCountProperty, value);
        }

        public static void Init(WalkthroughIndicator ctrl, Int32 tabCount, Int32 tabPositionIndex)
        {
            // Clearing first keeps the row at exactly tabCount labels; without it, each property
            // change would append another full set.
            ctrl.IndicatorStack.Children.Clear();
            // A zero or negative count leaves the row empty.
            for (var Index = 0; Index < tabCount; Index++)
            {
                Label label = new Label();
                label.Text = "\uf10c";
                label.FontSize = 16;
                // If the resource is not a Style, the as-cast yields null and the label gets no
                // style.
                label.Style = Application.Current.Resources["FontIcon2"] as Style;

                // A position outside 0 to tabCount-1 marks no dot: count 3 with position 3 gives
                // three plain dots.
                if (Index == tabPositionIndex)
                {
                    label.Text = "\uf111";
                }

                label.TextColor = Color.White;

                ctrl.IndicatorStack.Children.Add(label);
            }
        }
    }
}
