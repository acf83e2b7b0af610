/*
 * Puts the given text on the Android system clipboard as a plain-text clip, then returns the text
 * read back from the clipboard's first item. The Dependency attribute registers the class with the
 * Xamarin.Forms DependencyService.
 */
using Android.Content;
using MelviRix.Common.CommonServices;
using MelviRix.Droid.Controls;
using Xamarin.Forms;

[assembly: Dependency(typeof(CopyToClipboardService))]
namespace MelviRix.Droid.Controls
{
    public class CopyToClipboardService : ICopyToClipboardService
    {
    
        public string CopyTextFromClipboard(string item)
        {
            ClipboardManager clipboard = (ClipboardManager)Forms.Context.GetSystemService(Context.ClipboardService);                      
            ClipData clip = ClipData.NewPlainText("lblItem", item);
            clipboard.PrimaryClip = clip;
            return clipboard.PrimaryClip.GetItemAt(0).Text;
        }
    }
}
