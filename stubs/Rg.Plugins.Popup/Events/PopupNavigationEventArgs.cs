// Stand-in for Rg.Plugins.Popup.Events.PopupNavigationEventArgs: the popup page a push or pop concerned.
using System;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page)
        {
            Page = page;
        }

        public PopupPage Page { get; }
    }
}
