/*
 * Mirrors the cached image control's loading state into the page view model's busy flag and sends
 * load failures to the view model's error command. The constructor wires three image handlers;
 * each does nothing unless the binding context is the photo playback view model. Both the success
 * and loading handlers wait one second before touching the busy flag.
 */
using FFImageLoading.Forms;
using MelviRix.ViewModels;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Inbox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InboxPhotoPlayback : ContentPage
    {
        public InboxPhotoPlayback()
        {
            InitializeComponent();
            ImgControl.PropertyChanged += ImgControl_PropertyChanged;
            ImgControl.Success += ImgControl_Success;
            ImgControl.Error += ImgControl_Error;
        }

        private async void ImgControl_Success(object sender, CachedImageEvents.SuccessEventArgs e)
        {
            if (BindingContext is InboxPhotoPlaybackViewModel vm)
            {
                await Task.Delay(1000);
                vm.IsBusy = false;
            }
        }

        //when error occurs during loading image, show error message
        private void ImgControl_Error(object sender, CachedImageEvents.ErrorEventArgs e)
        {
            (BindingContext as InboxPhotoPlaybackViewModel)?.ErrorCommand?.Execute();
        }

        private async void ImgControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ImgControl.IsLoading))
            {
                if (BindingContext is InboxPhotoPlaybackViewModel vm)
                {
                    if (ImgControl.IsLoading)
                    {
                        await Task.Delay(1000);
                    }

                    // IsLoading is read again after the wait, so a load that ended within that
                    // second sets busy to false rather than true.
                    vm.IsBusy = ImgControl.IsLoading;

                    vm = null;
                }
            }
        }

        /// <summary>
        /// Forcefully Stopping back button handler
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the hardware back button never leaves
            // this page.
            return true;
        }
    }
}
