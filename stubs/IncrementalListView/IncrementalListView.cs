// Stand-in for IncrementalListView.FormsPlugin.IncrementalListView: a ListView that asks its ISupportIncrementalLoading binding context for more items when an item within PreloadCount of the end appears (the first page is the page's to ask for).
namespace IncrementalListView.FormsPlugin
{
    using System.Collections;
    using Xamarin.Forms;

    public class IncrementalListView : ListView
    {
        public static readonly BindableProperty PreloadCountProperty = BindableProperty.Create(
            nameof(PreloadCount), typeof(int), typeof(IncrementalListView), 0);

        public IncrementalListView()
            : this(ListViewCachingStrategy.RecycleElement)
        {
        }

        public IncrementalListView(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
            ItemAppearing += OnItemAppearing;
        }

        /// <summary>
        /// How many items before the end an appearing item asks for the next page.
        /// </summary>
        public int PreloadCount
        {
            get { return (int)GetValue(PreloadCountProperty); }
            set { SetValue(PreloadCountProperty, value); }
        }

        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (ItemsSource is IList items && items.IndexOf(e.Item) >= items.Count - 1 - PreloadCount)
            {
                LoadMoreItems();
            }
        }

        private void LoadMoreItems()
        {
            var source = BindingContext as ISupportIncrementalLoading;
            if (source != null && source.HasMoreItems && !source.IsLoadingIncrementally
                && source.LoadMoreItemsCommand != null && source.LoadMoreItemsCommand.CanExecute(null))
            {
                source.LoadMoreItemsCommand.Execute(null);
            }
        }
    }
}
