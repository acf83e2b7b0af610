using System;
using MelviRix.ViewModels.ApplicantDocumentViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.ApplicantDocument
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantDocumentAdd : ContentPage
    {
        public ApplicantDocumentAdd()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Leaving asks for confirmation first, as the close button does.
            (BindingContext as ApplicantDocumentAddViewModel).BackToDocumentListCommand.Execute();
            return true;
        }

        /// <summary>
        /// The rows carry ClassId "1" (issued date), "2" (expiry date) and "3" (test status);
        /// focusing the hidden picker opens its native dialog.
        /// </summary>
        private void Item_Tapped(object sender, EventArgs e)
        {
            switch ((sender as StackLayout).ClassId)
            {
                case "1":
                    IssuedDatePicker.Focus();
                    break;
                case "2":
                    ExpiryDatePicker.Focus();
                    break;
                case "3":
                    StatusPicker.Focus();
                    break;
            }
        }
    }
}
