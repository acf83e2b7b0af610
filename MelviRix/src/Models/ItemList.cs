/*
 * A menu item that Prism views can bind to; only Selected raises change notification, so toggling
 * it updates bound views, while changes to the other properties after binding are not announced.
 */
using Prism.Commands;
using Prism.Mvvm;

namespace MelviRix.Models
{
    /// <summary>
    /// Item menu model.
    /// </summary>
    public class ItemList : BindableBase
    {
        private bool _selected;

        public ItemList()
        {
        }

        public int Id { get; set; }
        public string Icon { get; set; }
        public string Title { get; set; }
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // SetProperty stores the value and raises PropertyChanged only when it differs
                // from the current one.
                SetProperty(ref _selected, value);
            }
        }
        public string Page { get; set; }
        public DelegateCommand ItemCommand { get; set; }
    }
}
