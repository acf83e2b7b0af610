/*
 * Renders a bound collection as one run of differently styled text inside this Grid. Assigning
 * ItemsSource calls ItemsSourceChanged, which clears the grid for null or else calls
 * CreateFormattedLabelSpan. That method removes the previous children, builds one
 * CustomMultipleFormattedLabel whose spans copy each item's text, color and font size, wraps it in
 * an inner single-row grid and adds that grid. Each rebuild therefore leaves exactly one child.
 */
using System;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Models.CustomControlsModels;
using Xamarin.Forms;

//To use this custom Label,Custom label properties are exposed

namespace MelviRix.CustomControls.CustomLabel
{
    public class MultipleFormattedLabel : Grid
    {
        public SmartObservableCollection<MultipleFormattedLabelModel> LabelList { get; set; }

        public SmartObservableCollection<MultipleFormattedLabelModel> ItemsSource
        {
            get { return (SmartObservableCollection<MultipleFormattedLabelModel>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// OneWay binding; only assigning a new collection triggers a rebuild, not changes inside
        /// the current one.
        /// </summary>
        public static BindableProperty ItemsSourceProperty = BindableProperty.Create
        (nameof(ItemsSource),
        typeof(SmartObservableCollection<MultipleFormattedLabelModel>),
        typeof(MultipleFormattedLabel),
        null,
        BindingMode.OneWay,
        null,
        (bindable, oldValue, newValue) => { ((MultipleFormattedLabel)bindable).ItemsSourceChanged(); });

        private void ItemsSourceChanged()
        {
            // A null source clears the previously built children.
            if (ItemsSource == null)
            {
                Children.Clear();
                return;
            }

            CreateFormattedLabelSpan();
        }
        private void CreateFormattedLabelSpan()
        {
            LabelList = new SmartObservableCollection<MultipleFormattedLabelModel>();
            LabelList = ItemsSource;
            // Clearing first keeps repeated assignments from stacking old label grids beside the
            // new one.
            if (Children != null && Children.Count > 0)
            {
                Children.Clear();
            }
            var lblDescrFormatOne = new CustomMultipleFormattedLabel();
            FormattedString formattedString = new FormattedString();
            foreach (var item in LabelList)
            {

                // Unlike MultiFormattedLabel, no bullet or line break is added, so items "Total: "
                // and "5" run together as "Total: 5" unless the texts hold their own breaks.
                formattedString.Spans.Add(new Span { Text = (item.Text), ForegroundColor = item.ForegroundColor, FontSize = item.FontSize });
            }
            lblDescrFormatOne.FormattedText = formattedString;

            Grid descrFormatGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                            {
                                new
                                RowDefinition
                                {
                                // The Auto row takes the label's measured height.
                                Height = GridLength.Auto
                                }
                            }
            };
            descrFormatGrid.Children.Add(lblDescrFormatOne, 0, 0);

            Children.Add(descrFormatGrid);
        }

    }
}
