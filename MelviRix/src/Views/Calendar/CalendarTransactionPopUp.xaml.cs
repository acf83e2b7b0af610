/*
 * Builds a calendar transaction pop-up page on a custom pop-up base class, loading its layout from
 * XAML that is compiled at build time.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MelviRix.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarTransactionPopUp : MelviRix.CustomControls.PopUp.TempPopUp
    {
		public CalendarTransactionPopUp ()
		{
			// Creates the controls declared in XAML, so it must run before the page's named
			// elements are used.
			InitializeComponent();
            
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
        }
    }
}
