/*
 * Lets a ListView ask for more data when its end comes into view. Attaching hooks the list's
 * ItemAppearing and BindingContextChanged events and copies the list's binding context, so Command
 * and Converter can bind to the page's view model. When an item appears, the handler finds the
 * last element of ItemsSource and goes on only when the appearing item equals it. It then converts
 * the event through Converter, or takes the item, and executes Command if it can. Detaching
 * unhooks both events and drops the list reference.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace MelviRix.Behaviours.ListViewBehaviour
{
    /// <summary>
    /// Asks for the next page of a list: when the last item of the list's ItemsSource appears,
    /// Command runs (if it can) with the appearing item, taken from the event through Converter.
    /// </summary>
    public class InfiniteScrollListView : Behavior<ListView>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(InfiniteScrollListView), null);

        public static readonly BindableProperty ConverterProperty = BindableProperty.Create(
            nameof(Converter), typeof(IValueConverter), typeof(InfiniteScrollListView), null);

        /// <summary>
        /// Held so the handlers can read ItemsSource and BindingContext; null while detached.
        /// </summary>
        private ListView _listView;

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public IValueConverter Converter
        {
            get { return (IValueConverter)GetValue(ConverterProperty); }
            set { SetValue(ConverterProperty, value); }
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            _listView = bindable;
            bindable.BindingContextChanged += OnListViewBindingContextChanged;
            bindable.ItemAppearing += OnItemAppearing;
            // Behaviours don't inherit their host's binding context, so it is copied here and
            // again in OnListViewBindingContextChanged for Command bindings to resolve.
            BindingContext = bindable.BindingContext;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.BindingContextChanged -= OnListViewBindingContextChanged;
            bindable.ItemAppearing -= OnItemAppearing;
            // OnItemAppearing reads this with ?., so after detaching it finds no items and
            // returns.
            _listView = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnListViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _listView.BindingContext;
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // An IList is used as it is; any other enumerable is copied into a list to reach its
            // last element.
            var items = _listView?.ItemsSource as IList ?? _listView?.ItemsSource?.Cast<object>().ToList();
            // Only the last item goes on. With 20 items, appearing items 0 to 18 return here and
            // item 19 continues.
            if (items == null || items.Count == 0 || !Equals(e.Item, items[items.Count - 1]))
                return;

            // Converter gets the whole event args rather than the item, e.g.
            // ItemVisibilityEventArgsConverter hands back e.Item.
            var parameter = Converter != null ? Converter.Convert(e, typeof(object), null, CultureInfo.CurrentUICulture) : e.Item;
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
