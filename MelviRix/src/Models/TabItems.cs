using Prism.Mvvm;
using System.Collections.Generic;
using Xamarin.Forms;

namespace MelviRix.Models
{
    /// <summary>
    /// One tab, holding its view, label and optional item or menu lists.
    /// </summary>
    public class TabItems : BindableBase
    {
        public TabItems()
        {

        }

        /// <summary>
        /// Backing prroperty for TabContent
        /// </summary>
        public View TabContent { get; set; }

        /// <summary>
        /// Backing prroperty for Tab
        /// </summary>
        public string Tab { get; set; }

        /// <summary>
        /// True when Tab is shown as an icon.
        /// </summary>
        public bool IsIcon { get; set; }

        public List<ItemList> ItemList { get; set; }
        public List<MenuItems> MenuList { get; set; }
    }
}
