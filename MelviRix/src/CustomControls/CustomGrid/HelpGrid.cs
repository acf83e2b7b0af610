/*
 * Lays out a list of help entries as a grid with one Auto-height row per entry. Each row shows a
 * styled icon badge beside a description label. Setting ItemsSource through its bindable property
 * runs ItemsSourceChanged, which resets the row definitions and calls CreateHelp to rebuild every
 * child from a HelpList copy of the entries. The loop indexes that copy by the current child
 * count. All styles are looked up by key in Application.Current.Resources, so those keys must
 * exist there.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using MelviRix.Models.Help;
using RoundedBoxView.Forms.Plugin;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MelviRix.CustomControls.CustomGrid
{
    public class HelpGrid : Grid
    {
        public ObservableCollection<HelpItems> HelpList { get;set; }

        /// <summary>
        /// The propertyChanged callback drives the rebuild, and it fires only when the property
        /// value itself is replaced.
        /// </summary>
        public static BindableProperty ItemsSourceProperty = BindableProperty.Create(propertyName: "ItemsSource",
            returnType: typeof(IList),declaringType: typeof(HelpGrid),defaultValue: default(IList), defaultBindingMode: BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => ((HelpGrid)bindable).ItemsSourceChanged(), propertyChanging: (bindable, oldValue, newValue) => ((HelpGrid)bindable).ItemsSourceChanging());

        private void ItemsSourceChanging()
        {
            
        }

        private void ItemsSourceChanged()
        {
            // A null source returns early, so the existing rows and children stay as they were.
            if (ItemsSource == null)
                return;

            ColumnDefinitions.Clear();
            RowDefinitions.Clear();

            foreach (var item in ItemsSource)
            {
                // One Auto row per entry, so three entries give rows 0 to 2, matching the row
                // index CreateHelp gives each item.
                RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            }

            CreateHelp();
        }

        public HelpGrid()
        {
            
        }

        /// <summary>
        /// Returns phone on phones and tablet on tablets, so (14, 18) on a tablet gives 18. Any
        /// other idiom falls through and gets 0.0.
        /// </summary>
        public double SetDoubleValueByIdiom(double phone, double tablet)
        {
            var val = 0.0;
            switch (Device.Idiom)
            {
                case TargetIdiom.Phone:
                    val = phone;
                    break;
                case TargetIdiom.Tablet:
                    val = tablet;
                    break;
            }

            return val;
        }


        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }


        private void CreateHelp()
        {
            // Cast throws if any element is not HelpItems, so ItemsSource must hold only that
            // type.
            HelpList = new ObservableCollection<HelpItems>(ItemsSource.Cast<HelpItems>());
            if (Children == null || Children.Count <= 0)
            {
                
            }
            else
            {
                // Clearing first makes Children.Count start at 0, which the loop relies on as its
                // item index.
                Children.Clear();

            }
            
            foreach (var help in ItemsSource)
            {
                // Each pass adds exactly one child, so Children.Count equals the current entry's
                // position: 0 for the first, 1 for the second.
                var index = Children.Count;
                var itemGrid = new Grid()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(20, 5),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = GridLength.Auto},
                        new ColumnDefinition {Width = GridLength.Auto}
                    }
                };

                var iconGrid = new Grid();

                var iconBGColor = HelpList[index].IconBGColor;
                var roundedIconBG = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView()
                {
                    BackgroundColor = iconBGColor,
                };

                if (HelpList[index].IconBGCircle)
                {
                    roundedIconBG.Style = (Style)Application.Current.Resources["HelpRoundedBoxViewCircleStyle"];
                }
                else
                {
                    roundedIconBG.Style = (Style)Application.Current.Resources["HelpRoundedBoxViewSquareStyle"];
                }

                iconGrid.Children.Add(roundedIconBG);

                // When IconText is true, Icon is shown as literal text. Otherwise Icon must name a
                // field on LineAwesomeFont, whose value is read by reflection and used as the
                // glyph.
                string iconValue = HelpList[index].IconText? HelpList[index].Icon: typeof(LineAwesomeFont).GetField(HelpList[index].Icon).GetValue(HelpList[index].Icon).ToString();
                var iconText = new Label()
                {
                    Text = iconValue,

                };
                iconText.Style = (Style)Application.Current.Resources["HelpIconLabelStyle"];
                iconGrid.Children.Add(iconText);

                itemGrid.Children.Add(iconGrid, 0, 0);

                var itemText = new Label()
                {
                    Text = HelpList[index].Description,
                };
                itemText.Style = (Style)Application.Current.Resources["HelpDescriptionLabelStyle"];
                itemGrid.Children.Add(itemText, 1, 0);
                // Column 0 and row index place the entry in the row created for it in
                // ItemsSourceChanged.
                Children.Add(itemGrid, 0, index);
            }
        }
    }
}
