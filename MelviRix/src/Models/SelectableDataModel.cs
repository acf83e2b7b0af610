/*
 * Pairs a value of any type T with a selection flag for selectable lists.
 */
namespace MelviRix.Models
{
    public class SelectableDataModel<T>
    {
        public T Data { get; set; }
        public bool IsSelected { get; set; } 
    }
}
