// Stand-in for AiForms.Layouts.RepeatableWrapLayout: a WrapLayout holding one view, made from ItemTemplate, for each item of ItemsSource.
namespace AiForms.Layouts
{
    using System.Collections;
    using System.Collections.Specialized;
    using Xamarin.Forms;

    public class RepeatableWrapLayout : WrapLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(RepeatableWrapLayout), null,
            propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeatableWrapLayout), null,
            propertyChanged: (b, o, n) => ((RepeatableWrapLayout)b).Repeat());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// The template of each item's view.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (RepeatableWrapLayout)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= layout.OnItemsChanged;
            }

            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += layout.OnItemsChanged;
            }

            layout.Repeat();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Repeat();
        }

        /// <summary>
        /// Makes the children anew from the items.
        /// </summary>
        private void Repeat()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                // The view is made from ItemTemplate directly. A DataTemplateSelector, which the
                // library resolves per item, makes Xamarin.Forms throw here instead.
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
