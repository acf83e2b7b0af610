/*
 * Xamarin.Forms view that shows a grouped list of documents and is driven entirely through
 * bindable properties. Each property's change callback pushes the new value straight onto a named
 * XAML element: the busy indicator, the no-records label paired with the scroll view, and the
 * list's height and item source. Taps on list items and clicks on the add button are not handled
 * here; they are forwarded to bound commands. InitializeComponent must run in the constructor so
 * that those named elements exist before any callback writes to them.
 */
using MelviRix.Common.CommonServices.Grouping;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Entities.Models.Documents;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.Menus.TabItems.ApplicantDocuments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantDocumentListTab : ContentView
    {
        #region Constructor

        public ApplicantDocumentListTab()
        {
            InitializeComponent();
        }

        #endregion

        #region ActivityIndicatorDocuments IsVisible Property

        public static BindableProperty DocumentActivityIndicatorIsVisibleProperty = BindableProperty.Create(nameof(DocumentActivityIndicatorIsVisible), typeof(bool), typeof(ApplicantDocumentListTab), false, BindingMode.TwoWay,
            propertyChanged: OnDocumentActivityIndicatorIsVisibleChanged);

        /// <summary>
        /// Bindable property callbacks run only when the value actually changes, so the default
        /// false is never pushed. The indicator keeps whatever visibility the XAML gives it until a
        /// different value is bound or set.
        /// </summary>
        private static void OnDocumentActivityIndicatorIsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ApplicantDocumentListTab).DocumentActivityIndicator.IsVisible = (bool)newValue;
        }
        public bool DocumentActivityIndicatorIsVisible
        {
            get => (bool)GetValue(DocumentActivityIndicatorIsVisibleProperty);
            set => SetValue(DocumentActivityIndicatorIsVisibleProperty, value);
        }

        #endregion

        #region NoRecordFound label IsVisible Property

        public static BindableProperty IsNoRecordVisibleProperty = BindableProperty.Create(nameof(IsNoRecordVisible), typeof(bool), typeof(ApplicantDocumentListTab), false, BindingMode.TwoWay,
           propertyChanged: OnIsNoRecordVisibleChanged);

        /// <summary>
        /// Keeps the label and the scroll view mutually exclusive. For example, true shows
        /// lblNoRecords and hides SVDocuments, and false does the reverse. Because the default is
        /// false and is never pushed, both elements start with their XAML visibility.
        /// </summary>
        private static void OnIsNoRecordVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = bindable as ApplicantDocumentListTab;
            bool isVisible = (bool)newValue;
            current.lblNoRecords.IsVisible = isVisible;
            current.SVDocuments.IsVisible = !isVisible;
        }

        public bool IsNoRecordVisible
        {
            get => (bool)GetValue(IsNoRecordVisibleProperty);
            set => SetValue(IsNoRecordVisibleProperty, value);
        }

        #endregion

        #region Height (LVDocumentHeight) Property Declaration

        public static BindableProperty LVDocumentHeightProperty = BindableProperty.Create(nameof(LVDocumentHeight), typeof(double), typeof(ApplicantDocumentListTab), 0.0, BindingMode.TwoWay,
          propertyChanged: OnLVDocumentHeightChanged);

        /// <summary>
        /// Only HeightRequest is set, which layout treats as a request and not a fixed size. The
        /// 0.0 default is never applied because the callback does not run for the default value.
        /// </summary>
        private static void OnLVDocumentHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ApplicantDocumentListTab).ApplicantDocumentListView.HeightRequest = (double)newValue;
        }
        public double LVDocumentHeight
        {
            get => (double)GetValue(LVDocumentHeightProperty);
            set => SetValue(LVDocumentHeightProperty, value);
        }

        #endregion

        #region ItemSource Property (LVItemSource)

        public static BindableProperty LVItemSourceProperty = BindableProperty.Create(nameof(LVItemSource), typeof(SmartObservableCollection<GroupingService<string, DocumentsAddModel>>), typeof(ApplicantDocumentListTab), null, BindingMode.TwoWay, propertyChanged: OnLVItemSourceChanged);
        /// <summary>
        /// The same collection instance is handed to the list view, not a copy. Setting the
        /// property back to null clears the list's items.
        /// </summary>
        private static void OnLVItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = bindable as ApplicantDocumentListTab;
            var values = (SmartObservableCollection<GroupingService<string, DocumentsAddModel>>)newValue;
            current.ApplicantDocumentListView.ItemsSource = values;
        }
        public SmartObservableCollection<GroupingService<string, DocumentsAddModel>> LVItemSource
        {
            get => (SmartObservableCollection<GroupingService<string, DocumentsAddModel>>)GetValue(LVItemSourceProperty);
            set => SetValue(LVItemSourceProperty, value);
        }

        #endregion

        #region DocumentItem Command declaration and ListView item Event

        /// <summary>
        /// CanExecute is always asked with null, while Execute receives the tapped item. A command
        /// whose CanExecute depends on its parameter is therefore judged without the item. With no
        /// command bound, a tap does nothing.
        /// </summary>
        void ApplicantDocumentListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (DocumentItemCommand != null && DocumentItemCommand.CanExecute(null))
            {
                DocumentItemCommand.Execute(e.Item);
            }
        }
        #region DocumentItem ICommand Property

        /// <summary>
        /// This property has no change callback. Its value is read only when an item is tapped, so
        /// rebinding takes effect at the next tap.
        /// </summary>
        public static BindableProperty DocumentItemCommandProperty = BindableProperty.Create(nameof(DocumentItemCommand), typeof(ICommand), typeof(ApplicantDocumentListTab), default(ICommand), BindingMode.OneWay);

        public ICommand DocumentItemCommand
        {
            get => (ICommand)GetValue(DocumentItemCommandProperty);
            set => SetValue(DocumentItemCommandProperty, value);
        }

        #endregion
        #endregion

        #region DocumentListTab AddDocument Event

        public static BindableProperty DocumentAddCommandProperty = BindableProperty.Create(nameof(DocumentAddCommand), typeof(ICommand), typeof(ApplicantDocumentListTab), default(ICommand), BindingMode.OneWay);

        public ICommand DocumentAddCommand
        {
            get => (ICommand)GetValue(DocumentAddCommandProperty);
            set => SetValue(DocumentAddCommandProperty, value);
        }


        /// <summary>
        /// Holds the value passed to DocumentAddCommand.Execute when the add button is clicked; it
        /// is never invoked itself. It is read at click time, so its value when the button is
        /// clicked is what gets passed.
        /// </summary>
        public static BindableProperty DocumentAddParameterCommandProperty = BindableProperty.Create(nameof(DocumentAddParameterCommand), typeof(object), typeof(ApplicantDocumentListTab), default(object), BindingMode.OneWay);

        public object DocumentAddParameterCommand
        {
            get => (object)GetValue(DocumentAddParameterCommandProperty);
            set => SetValue(DocumentAddParameterCommandProperty, value);
        }

        #endregion

        #region DocumentAddDocument Event

        /// <summary>
        /// Uses the same pattern as item taps. CanExecute is checked with null, but Execute
        /// receives DocumentAddParameterCommand. A missing or refusing command makes the click a
        /// no-op.
        /// </summary>
        void btnAddDocument_Clicked(object sender, EventArgs e)
        {
            if (DocumentAddCommand != null && DocumentAddCommand.CanExecute(null))
            {
                DocumentAddCommand.Execute(DocumentAddParameterCommand);
            }
        }

        #endregion 
    }
}
