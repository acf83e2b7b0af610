using MelviRix.ViewModels;
using Xamarin.Forms;

namespace MelviRix.Pages
{
    /// <summary>
    /// Base tabbed page
    /// </summary>
    /// <typeparam name="T">Type of view model</typeparam>
    public abstract class BaseTabbedPage<T> : TabbedPage where T : BaseViewModel
    {
        /// <summary>
        /// Page view model
        /// </summary>
        public T ViewModel => base.BindingContext as T;

        /// <summary>
        /// Page binding context
        /// </summary>
        public new T BindingContext
        {
            // Only a setter is exposed; reads go through ViewModel, which casts the base binding
            // context to T.
            set
            {
                // The base context is set first so that handlers of the change below already see
                // the new value.
                base.BindingContext = value;
                OnPropertyChanged(nameof(BindingContext));
            }
        }

        /// <summary>
        /// Initializes a new instance of BaseTabbedPage.
        /// </summary>
        public BaseTabbedPage()
        {
            // At construction nothing has set a context yet, so this assigns null unless a
            // subclass set one earlier.
            BindingContext = ViewModel;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reassigns the current context on each appearance and raises the property change
            // again.
            BindingContext = ViewModel;
        }
    }
}
