using Xamarin.Forms;

namespace MelviRix.CustomControls.ListViewLayout
{
    /// <summary>
    /// A list whose rows ListViewLayoutRenderer lets the user drag to another such list; its
    /// ItemsSource must be an IList.
    /// </summary>
    public class ListViewLayout : ListView
    {
    }
}
