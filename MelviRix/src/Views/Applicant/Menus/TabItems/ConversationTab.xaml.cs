/*
 * Shows an applicant's conversation list, or a no-records panel instead, inside a tab. Bindable
 * properties push bound values straight onto named XAML elements through their change callbacks,
 * and a tap on a list row passes the tapped item to a bound command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Windows.Input;
using MvvmHelpers;
using MelviRix.Repository.DataObjects;

namespace MelviRix.Views.Applicant.Menus.TabItems
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationTab : ContentView
    {
        #region Dependency Properties      
        public static BindableProperty IsNoRecordVisibleProperty = BindableProperty.Create("IsNoRecordVisibleProperty", typeof(bool), typeof(ConversationTab), false, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ConversationTab)bindable).IsNoRecordVisibleStack.IsVisible = (bool)newValue;
        });

        /// <summary>
        /// The bool is exposed as a double: the getter yields 1.0 or 0.0, and the setter treats any
        /// nonzero value as true, so setting 0.5 reads back as 1.0.
        /// </summary>
        public double IsNoRecordVisible
        {
            get { return (bool)GetValue(IsNoRecordVisibleProperty) ? 1.0 : 0.0; }
            set { SetValue(IsNoRecordVisibleProperty, value != 0); }
        }

        /// <summary>
        /// Defaults to true, so the conversation grid starts visible until a binding sets it
        /// otherwise.
        /// </summary>
        public static BindableProperty IsContainerVisibleProperty = BindableProperty.Create("IsContainerVisible", typeof(bool), typeof(ConversationTab), true, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ((ConversationTab)bindable).GridConversation.IsVisible = (bool)newValue;
        });

        public double IsContainerVisible
        {
            get { return (bool)GetValue(IsContainerVisibleProperty) ? 1.0 : 0.0; }
            set { SetValue(IsContainerVisibleProperty, value != 0); }
        }

        public static BindableProperty LVConversationItemSourceProperty = BindableProperty.Create("LVConversationItemSource", typeof(ObservableRangeCollection<ConversationDto>), typeof(ConversationTab), null, BindingMode.OneWay, propertyChanged:
            (bindable, oldValue, newValue) =>
            {
                ConversationTab conversationTab = (ConversationTab)bindable;

                ObservableRangeCollection<ConversationDto> listItemSource = (ObservableRangeCollection<ConversationDto>)newValue;
                // The bound collection is handed to the list view as is, so range changes on it
                // reach the list without re-assigning; a null value leaves the list with no items
                // source.
                conversationTab.ConversationListView.ItemsSource = listItemSource;
            });

        public ObservableRangeCollection<ConversationDto> LVConversationItemSource
        {
            get { return (ObservableRangeCollection<ConversationDto>)GetValue(LVConversationItemSourceProperty); }
            set { SetValue(LVConversationItemSourceProperty, value); }
        }

        public static BindableProperty NavigateToConversationCommandProperty = BindableProperty.Create("NavigateToConversationCommand", typeof(ICommand), typeof(ConversationTab), null, BindingMode.TwoWay);

        public ICommand NavigateToConversationCommand
        {
            get { return (ICommand)GetValue(NavigateToConversationCommandProperty); }
            set { SetValue(NavigateToConversationCommandProperty, value); }
        }
        #endregion

        #region Constructor
        public ConversationTab()
        {
            InitializeComponent();
        }

        #endregion

        #region Command
        private void ConversationListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // CanExecute is asked with null, while Execute receives the tapped row's item, which
            // comes from the bound ConversationDto collection.
            if (NavigateToConversationCommand != null && NavigateToConversationCommand.CanExecute(null))
            {
                NavigateToConversationCommand.Execute(e.Item);
            }
        }
        #endregion
    }
}
