/*
 * Pairs a dragged row view with its data item as a Java object, so both can travel together as
 * drag local state.
 */
using Android.Views;

namespace MelviRix.Droid.Controls
{
    public class TemporalObject : Java.Lang.Object
    {
        public object Item { get; private set; }
        public View View { get; private set; }

        public TemporalObject(View v, object i)
        {
            View = v;
            Item = i;
        }
    }
}
