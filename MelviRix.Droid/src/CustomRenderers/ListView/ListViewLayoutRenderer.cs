/*
 * Lets items be dragged between list views by long-pressing a row and dropping it onto another
 * list. Each renderer registers its native list in a static map shared by all instances, keyed by
 * the list's view id as a string and pointing to the bound items source. OnItemLongClick starts a
 * platform drag that carries the row view and its item. OnDrag on the receiving list looks up both
 * lists in the map, moves the item and refreshes both adapters. A renderer's entry is removed from
 * the map when it is disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Java.Lang;
using MelviRix.CustomControls.ListViewLayout;
using MelviRix.Droid.Controls;
using MelviRix.Droid.CustomRenderers.ListView;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ListViewLayout), typeof(ListViewLayoutRenderer))]
namespace MelviRix.Droid.CustomRenderers.ListView
{
    public class ListViewLayoutRenderer : ListViewRenderer, AdapterView.IOnItemLongClickListener, Android.Views.View.IOnDragListener
    {
        /// <summary>
        /// Because the map is static, one list's drop handler can reach another list's collection
        /// through the id of the dragged row's parent.
        /// </summary>
        internal static Dictionary<string, System.Collections.IList> ListMap = new Dictionary<string, System.Collections.IList>();

        public ListViewLayoutRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            // Registers a source that was already bound when the renderer was attached.
            if (e.NewElement != null && Control != null && Element.ItemsSource != null)
            {
                Control.OnItemLongClickListener = this;
                Control.SetOnDragListener(this);
                // The hash code becomes the view id, so OnDrag can rebuild the same key from the
                // dragged row's parent list.
                Control.Id = Control.GetHashCode();
                ListMap[Control.Id.ToString()] = (System.Collections.IList)Element.ItemsSource;
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Registration is repeated whenever the items source is replaced, so the map points at
            // the current collection; the cast throws if a non-null source does not implement
            // IList.
            if (e.PropertyName == "ItemsSource")
            {
                Control.OnItemLongClickListener = this;
                Control.SetOnDragListener(this);
                Control.Id = Control.GetHashCode();
                ListMap[Control.Id.ToString()] = (System.Collections.IList)Element.ItemsSource;
            }
        }

        public bool OnDrag(Android.Views.View v, DragEvent e)
        {
            var action = e.Action;

            switch (action)
            {
                case DragAction.Drop:
                    // LocalState holds the object handed to StartDrag in OnItemLongClick; the row
                    // view's parent is the list the drag came from.
                    var temporalObject = (TemporalObject)e.LocalState;
                    var droppedRowView = temporalObject.View;
                    var item = temporalObject.Item;
                    var container = (Android.Widget.ListView)droppedRowView.Parent;
                    // If the adapter is a wrapper, the wrapped BaseAdapter is the one notified.
                    BaseAdapter draggedAdapter = container.Adapter is IWrapperListAdapter ? ((IWrapperListAdapter)container.Adapter).WrappedAdapter as BaseAdapter : (BaseAdapter)container.Adapter;
                    var receiver = Control;
                    BaseAdapter receiverAdapter = receiver.Adapter is IWrapperListAdapter ? ((IWrapperListAdapter)receiver.Adapter).WrappedAdapter as BaseAdapter : (BaseAdapter)receiver.Adapter;

                    // If either list is missing from the map, the drop changes nothing but is
                    // still reported as handled.
                    if (ListMap.ContainsKey(container.Id.ToString()))
                    {
                        if (ListMap.ContainsKey(receiver.Id.ToString()))
                        {
                            var draggingElements = ListMap[container.Id.ToString()];
                            var receivingElements = ListMap[receiver.Id.ToString()];
                            // The item moves only if the source collection still contains it; a
                            // drop onto the same list removes the item and then appends it at the
                            // end.
                            if (draggingElements.Contains(item))
                            {
                                draggingElements.Remove(item);
                                receivingElements.Add(item);
                            }

                            // Both adapters are refreshed even when no item moved.
                            receiverAdapter.NotifyDataSetChanged();
                            draggedAdapter.NotifyDataSetChanged();
                        }
                    }
                    break;
                case DragAction.Ended:
                    break;
                case DragAction.Entered:
                    break;
                case DragAction.Exited:
                    break;
                case DragAction.Location:
                    break;
                case DragAction.Started:
                    break;
            }
            // Returning true for every action, including Started, keeps this view receiving the
            // remaining events of the drag.
            return true;
        }

        public bool OnItemLongClick(AdapterView parent, Android.Views.View view, int position, long id)
        {
            // The row id is used as an index into the bound collection to find the dragged item.
            var item = ((IList)((Xamarin.Forms.ListView)Element).ItemsSource)[(int)id];
            var temporalObject = new TemporalObject(view, item);
            // The clip data is empty; the payload travels as local state, which only the receiving
            // views in the same activity can read.
            ClipData data = ClipData.NewPlainText(string.Empty, string.Empty);
            Android.Views.View.DragShadowBuilder myShadow = new Android.Views.View.DragShadowBuilder(view);
            view.StartDrag(data, myShadow, temporalObject, 0);
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            // Removing the entry keeps the static map from holding this list's collection after
            // the renderer is disposed.
            if (Control != null)
                ListMap.Remove(Control.Id.ToString());
            base.Dispose(disposing);
        }
    }
}
