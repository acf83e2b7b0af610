// Stand-in for IncrementalListView.FormsPlugin.ISupportIncrementalLoading: what an IncrementalListView's binding context offers to load pages.
namespace IncrementalListView.FormsPlugin
{
    using System.Windows.Input;

    public interface ISupportIncrementalLoading
    {
        int PageSize { get; set; }

        bool HasMoreItems { get; set; }

        bool IsLoadingIncrementally { get; set; }

        /// <summary>
        /// Loads the next page into the list's items.
        /// </summary>
        ICommand LoadMoreItemsCommand { get; set; }
    }
}
