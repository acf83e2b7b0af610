/*
 * Shows a list of experience items and hands taps on them to a bound command. A bindable list
 * property pushes each new value straight into the XAML list's ItemsSource. A bindable command
 * receives the tapped item. Through these two bindings the parent page supplies both the data and
 * what happens on a tap.
 */
using MelviRix.Common;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.Menus.TabItems
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExperienceTab : ContentView
    {
        #region -------------Properties and Variables----------------

        /// <summary>
        /// The callback runs on each change of the value and assigns the new list directly to the
        /// list view. A null value leaves the list view with no ItemsSource. Binding defaults to
        /// two-way.
        /// </summary>
        public static BindableProperty LVExperienceItemSourceProperty =
            BindableProperty.Create(nameof(LVExperienceItemSource),
            typeof(List<Models.ItemList>), typeof(ExperienceTab),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var _itemList = (List<Models.ItemList>)newValue;
                ((ExperienceTab)bindable).experienceList.ItemsSource = _itemList;
            });

        public List<Models.ItemList> LVExperienceItemSource
        {
            get
            {
                return (List<Models.ItemList>)GetValue(LVExperienceItemSourceProperty);
            }
            set
            {
                SetValue(LVExperienceItemSourceProperty, value);
            }
        }

        /// <summary>
        /// Uses the default binding mode; while no command is bound, taps do nothing.
        /// </summary>
        public static BindableProperty NavigateToPageCommandProperty =
           BindableProperty.Create(nameof(NavigateToPageCommand), typeof(ICommand), typeof(ExperienceTab));
        public ICommand NavigateToPageCommand
        {
            get
            {
                return (ICommand)GetValue(NavigateToPageCommandProperty);
            }
            set
            {
                SetValue(NavigateToPageCommandProperty, value);
            }
        }
        #endregion


        #region -------------Constructor----------------

        public ExperienceTab()
        {
            // Builds the XAML tree, which creates the experienceList element that the property
            // callback writes to.
            this.InitializeComponent();
        }

        #endregion

        #region -------------Private Events-------------
        private void experienceList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Availability is checked with a null parameter, while Execute receives the tapped
            // item itself.
            if (NavigateToPageCommand != null && NavigateToPageCommand.CanExecute(null))
            {
                NavigateToPageCommand.Execute(e.Item);
            }
        }
        #endregion
    }
}
