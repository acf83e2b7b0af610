/*
 * Shows a bulleted list, one line per item of a bound collection, in lblMultiFormatted, the label
 * declared in the XAML. Assigning ItemsSource runs the property-changed callback, which turns each
 * item into a Span with the item's text, foreground color and font size, then replaces the label's
 * FormattedText in one step. ItemsSourceChanged and CreateFormattedLabelSpan build the same text
 * from the instance and also store the collection in LabelList.
 */
using System;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Models.CustomControlsModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

//To use this custom Label,Custom label properties are exposed

namespace MelviRix.CustomControls.CustomLabel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiFormattedLabel : ContentView
    {
        public SmartObservableCollection<MultipleFormattedLabelModel> LabelList { get; set; }

        public SmartObservableCollection<MultipleFormattedLabelModel> ItemsSource
        {
            get { return (SmartObservableCollection<MultipleFormattedLabelModel>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// TwoWay binding; the callback runs only when a different collection is assigned, so items
        /// added later to the same collection do not rebuild the text.
        /// </summary>
        public static BindableProperty ItemsSourceProperty = BindableProperty.Create
        (nameof(ItemsSource),
        typeof(SmartObservableCollection<MultipleFormattedLabelModel>),
        typeof(MultiFormattedLabel),
        null,
        BindingMode.TwoWay,
        null,
        (bindable, oldValue, newValue) =>
        {
            var source = (SmartObservableCollection<MultipleFormattedLabelModel>)newValue;
            var currentControl = (MultiFormattedLabel)bindable;
            // A null collection clears the label; an empty one rebuilds it with no lines.
            if (source == null)
            {
                currentControl.lblMultiFormatted.FormattedText = new FormattedString();
            }
            else
            {
                Label lbldesOne = new Label();
                FormattedString formattedString = new FormattedString();
                foreach (var item in source)
                {
                    // Each item becomes "• text" plus a line break, so items A and B give "• A",
                    // "• B" and a trailing break after the last bullet.
                    formattedString.Spans.Add(new Span { Text = "• " + (item.Text) + "\n",ForegroundColor = item.ForegroundColor, FontSize = item.FontSize });
                }
                lbldesOne.FormattedText = formattedString;

                // Only the FormattedString is kept; the temporary Label just holds it before it is
                // handed to lblMultiFormatted.
                currentControl.lblMultiFormatted.FormattedText = lbldesOne.FormattedText;
            }

        });

        private void ItemsSourceChanged()
        {
            // Returns without touching the label when ItemsSource is null, unlike the callback,
            // which clears it.
            if (ItemsSource == null)
            {
                return;
            }

            CreateFormattedLabelSpan();
        }
        private void CreateFormattedLabelSpan()
        {
            LabelList = ItemsSource;
            var lblDescrFormatOne = new Label();
            FormattedString formattedString = new FormattedString();
            foreach (var item in LabelList)
            {
                formattedString.Spans.Add(new Span { Text = "• " + (item.Text) + "\n", ForegroundColor = item.ForegroundColor, FontSize = item.FontSize });
            }
            lblDescrFormatOne.FormattedText = formattedString;

            lblMultiFormatted.FormattedText = lblDescrFormatOne.FormattedText;
        }
        public MultiFormattedLabel()
        {
            InitializeComponent();
        }
    }
}
