/*
 * Code-behind for a page that shows a PDF in a web view bound to a PdfPageViewModel. It turns on
 * the iOS safe area when built, sends the back button to the view model's BackCommand, picks a
 * control template by orientation on tablets, and clears the busy flag once the web view finishes.
 */
using MelviRix.CustomControls.WebView;
using MelviRix.ViewModels;
using Plugin.MediaManager;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System;
namespace MelviRix.Views.Payroll.PDFViewer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfPage : ContentPage
    {
        public PdfPage()
        {
            try
            {
                InitializeComponent();
                this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            }
            catch (Exception ex)
            {
                
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as PdfPageViewModel)?.BackCommand.Execute();
            // Returning true blocks the default back navigation, so leaving the page depends on
            // BackCommand; a different binding context makes back do nothing.
            return true;
        }

        /// <summary>
        /// Last allocated size; starting at 0 makes the first real allocation count as a change.
        /// </summary>
        double width = 0;
        double height = 0;
       
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // Repeated calls with the same size, such as 1024x768 twice, set the template only
                // once.
                if (width != this.width || height != this.height)
                {
                    this.width = width;
                    this.height = height;
                    // A square size falls through to the portrait template.
                    if (width > height)
                    {
                        this.ControlTemplate = (ControlTemplate)Xamarin.Forms.Application.Current.Resources["PdfPageLandscapeTemplate"];
                    }
                    else
                    {
                        this.ControlTemplate = (ControlTemplate)Xamarin.Forms.Application.Current.Resources["NavigationBarTemplate"];
                    }
                }
            }
        }

        private void PdfWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            if (this.BindingContext is PdfPageViewModel viewModel)
            {
                // Navigated and LoadFinished both clear IsBusy, so either event ends the loading
                // state.
                viewModel.IsBusy = false;
            }
        }

        private void PdfWebView_LoadStarted(object sender, EventArgs e)
        {
            
        }

        private void PdfWebView_LoadFinished(object sender, EventArgs e)
        {
            if (this.BindingContext is PdfPageViewModel viewModel)
            {
                viewModel.IsBusy = false;
            }
        }
    }
}
