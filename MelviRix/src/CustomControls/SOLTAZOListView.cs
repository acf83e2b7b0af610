using Xamarin.Forms;

namespace MelviRix.CustomControls
{
    /// <summary>
    /// The inbox message list.
    /// </summary>
    public class SOLTAZOListView : ListView
    {
    }
}
