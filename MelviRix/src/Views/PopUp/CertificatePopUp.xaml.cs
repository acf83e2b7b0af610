/*
 * Code-behind for a popup view whose XAML layout is compiled at build time and loaded by the
 * constructor.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using MelviRix.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static MelviRix.CustomControls.PopUp.TempPopUp;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificatePopUp
    {
        public CertificatePopUp()
        {
            // Builds the controls declared in the XAML, so named elements are only usable after
            // this call.
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {

        }
    }
}
