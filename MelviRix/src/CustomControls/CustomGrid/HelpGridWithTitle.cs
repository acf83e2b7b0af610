/*
 * Renders a list of help entries as equal-height grid rows. Each row is a horizontal stack with a
 * colored icon badge and white description text, sized and colored in code apart from the
 * FontIcon5 style. Assigning ItemsSource runs ItemsSourceChanged, which creates one Star row per
 * entry and then calls CreateHelp. CreateHelp copies the entries into HelpList and rebuilds one
 * stack per entry, indexed by the current child count.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using MelviRix.Models.Help;
using RoundedBoxView.Forms.Plugin;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MelviRix.CustomControls.CustomGrid
{
    public class HelpGridWithTitle : Grid
    {

        public ObservableCollection<HelpItems> HelpList { get;set; }

        public static BindableProperty ItemsSourceProperty =
            BindableProperty.Create(propertyName: "ItemsSource", returnType: typeof(IList), declaringType: typeof(HelpGridWithTitle), defaultValue: default(IList), defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => ((HelpGridWithTitle)bindable).ItemsSourceChanged(), propertyChanging: (bindable, oldValue, newValue) => ((HelpGridWithTitle)bindable).ItemsSourceChanging());

        private void ItemsSourceChanging()
        {
            
        }

        private void ItemsSourceChanged()
        {
            // A null source leaves the previous rows and children in place.
            if (ItemsSource == null)
                return;

            ColumnDefinitions.Clear();
            RowDefinitions.Clear();

            foreach (var item in ItemsSource)
            {
                // Star rows split the height evenly, so with four entries each row gets a quarter
                // of the grid's height.
                RowDefinitions.Add(new RowDefinition { Height=new GridLength(1, GridUnitType.Star)});
            }

            CreateHelp();
        }

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private void CreateHelp()
        {
            // The copy must hold only HelpItems, or Cast throws. It is rebuilt on every source
            // change.
            HelpList = new ObservableCollection<HelpItems>(ItemsSource.Cast<HelpItems>());
            if (Children == null || Children.Count <= 0)
            {
                
            }
            else
            {
                // Clearing resets Children.Count to 0 so it can serve as the entry index below.
                Children.Clear();

            }
            
            foreach (var help in ItemsSource)
            {
                // One child is added per pass, so this count is the current entry's position and
                // its row.
                var index = Children.Count;
                var itemGrid = new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(20, 5),
                };

                var iconGrid = new Grid();
                var iconBGColor = HelpList[index].IconBGColor;
                var roundedIconBG = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView()
                {
                    BackgroundColor = iconBGColor,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };

                if (HelpList[index].IconBGCircle)
                {
                    // A 50x50 box with CornerRadius 25, half its side, renders as a circle.
                    roundedIconBG.HeightRequest = 50;
                    roundedIconBG.WidthRequest = 50;
                    roundedIconBG.CornerRadius = 25;
                }
                else
                {
                    // The square case is 40x40 with no corner radius set.
                    roundedIconBG.HeightRequest = 40;
                    roundedIconBG.WidthRequest = 40;
                }

                iconGrid.Children.Add(roundedIconBG);

                // Icon is literal text when IconText is true. Otherwise it names a LineAwesomeFont
                // field whose value is read by reflection.
                string iconValue = HelpList[index].IconText? HelpList[index].Icon: typeof(LineAwesomeFont).GetField(HelpList[index].Icon).GetValue(HelpList[index].Icon).ToString();
                var iconText = new Label()
                {
                    Text = iconValue,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };

                iconText.Style = (Style)Xamarin.Forms.Application.Current.Resources["FontIcon5"];
                // Set after the style, so 30 overrides any font size FontIcon5 supplies.
                iconText.FontSize = 30;
                iconGrid.Children.Add(iconText);

                itemGrid.Children.Add(iconGrid);

                var itemText = new Label()
                {
                    VerticalOptions = LayoutOptions.Center,
                    Text = HelpList[index].Description,
                    TextColor = Color.White
                    
                };
                itemGrid.Children.Add(itemText);
                // Only the stack goes into the outer grid, at column 0 and the row matching its
                // index.
                Children.Add(itemGrid, 0, index);
            }
        }   
    }
}
