/*
 * Extends ItemList with a description and a navigation command that takes a string parameter,
 * keeping Selected's change notification.
 */
using Prism.Commands;

namespace MelviRix.Models
{
    /// <summary>
    /// Item menu model.
    /// </summary>
    public class MenuItems : ItemList
    {
        public MenuItems()
        {
        }
        public string Description { get; set; }
        public DelegateCommand<string> NavigateCommand { get; set; }
    }
}
