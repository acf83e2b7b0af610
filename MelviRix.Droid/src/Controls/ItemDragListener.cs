/*
 * Handles drag events for one list row. While a drag hovers over the row, the row turns blue. On
 * drop, the dragged item moves from the source list's backing collection into the destination
 * list's collection, at the position of the row this listener was built for. The dragged row and
 * its item arrive as a TemporalObject in the event's local state. Each backing collection is
 * looked up in ListViewLayoutRenderer.ListMap by the string form of its ListView's Id. Any
 * exception raised while handling the drop is swallowed.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace MelviRix.Droid.Controls
{

    public class ItemDragListener : Java.Lang.Object, View.IOnDragListener
    {
        /// <summary>
        /// The row whose position in the destination list decides where the dropped item is
        /// inserted.
        /// </summary>
        readonly View associatedView;
        public ItemDragListener(View view)
        {
            associatedView = view;
        }


        public bool OnDrag(View v, DragEvent e)
        {
            switch (e.Action)
            {
                case DragAction.Entered:
                    v.SetBackgroundColor(Color.Blue);
                    break;
                case DragAction.Exited:
                    v.SetBackgroundColor(Color.Transparent);
                    break;
                case DragAction.Drop:
                    try
                    {
                        v.SetBackgroundColor(Color.Transparent);
                        // The local state must be a TemporalObject, or the cast throws into the
                        // empty catch and the drop does nothing.
                        TemporalObject tempObj = (TemporalObject)e.LocalState;
                        View view = tempObj.View;
                        object Item = tempObj.Item;
                        // The dragged view's direct parent is taken as the source ListView.
                        ListView owner = (ListView)view.Parent;
                        // An adapter wrapped in an IWrapperListAdapter is unwrapped, so
                        // NotifyDataSetChanged reaches the underlying BaseAdapter.
                        BaseAdapter baseAdapterOwner = owner.Adapter is IWrapperListAdapter ? (owner.Adapter as IWrapperListAdapter).WrappedAdapter as BaseAdapter : (BaseAdapter)owner.Adapter;
                        System.Console.WriteLine(v.Parent.Parent);
                        // The drop target is expected to sit two levels below the destination
                        // ListView.
                        ListView destination = (ListView)v.Parent.Parent;
                        BaseAdapter baseAdapterDestination = destination.Adapter is IWrapperListAdapter ? (destination.Adapter as IWrapperListAdapter).WrappedAdapter as BaseAdapter : (BaseAdapter)destination.Adapter;
                        // Both positions are lowered by one and clamped at 0 below. For example, a
                        // row at position 3 gives index 2, and positions 0 and 1 both give 0.
                        var removeIndex = owner.GetPositionForView(view) - 1;
                        var addIndex = destination.GetPositionForView(associatedView) - 1;
                        if (removeIndex < 0)
                            removeIndex = 0;
                        if (addIndex < 0)
                            addIndex = 0;
                        // Nothing moves unless both lists have an entry in ListMap.
                        if (CustomRenderers.ListView.ListViewLayoutRenderer.ListMap.ContainsKey(owner.Id.ToString()))
                        {
                            if (CustomRenderers.ListView.ListViewLayoutRenderer.ListMap.ContainsKey(destination.Id.ToString()))
                            {
                                var list1 = CustomRenderers.ListView.ListViewLayoutRenderer.ListMap[owner.Id.ToString()];
                                var list2 = CustomRenderers.ListView.ListViewLayoutRenderer.ListMap[destination.Id.ToString()];
                                // A drop onto the same list at the same index is skipped.
                                if (!owner.Equals(destination) || removeIndex != addIndex)
                                {
                                    // The item is moved only if the source collection still holds
                                    // it. Both adapters are refreshed either way.
                                    if (list1.Contains(Item))
                                    {
                                        list1.Remove(Item);
                                        list2.Insert(addIndex, Item);
                                    }
                                    baseAdapterDestination.NotifyDataSetChanged();
                                    baseAdapterOwner.NotifyDataSetChanged();
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                    break;
                case DragAction.Started:
                default:
                    break;
            }
            // Returning true for every action, including Started, keeps the view receiving the
            // rest of the drag's events.
            return true;
        }
    }
}
