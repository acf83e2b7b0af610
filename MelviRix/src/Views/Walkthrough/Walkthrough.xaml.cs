/*
 * A walkthrough carousel that its view model drives through delegates wired in OnAppearing.
 * MoveNextAction advances one page, or runs CloseCommand once past the last page.
 * MoveToIndexAction jumps to the view model's SaveTabIndex. Each page change writes the page count
 * back to the view model, and for the three known template types also the current index and a
 * video URL that is empty except on video pages.
 */
using MelviRix.CustomControls.Walkthrough;
using MelviRix.ViewModels.WalkthoughViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Walkthrough
{
    public partial class Walkthrough : CarouselPage
    {
        public Walkthrough()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so back navigation does not leave
            // the walkthrough.
            return true;
        }

        
        private async Task GoToStep()
        {
            var idx = Children.IndexOf(CurrentPage);
            // On the last page (index Count - 1) there is no next page, so the close command runs
            // instead. If CurrentPage is not among Children, IndexOf gives -1 and this shows page
            // 0.
            if (idx < Children.Count - 1)
            {
                var newIdx = idx + 1;
                CurrentPage = Children[newIdx];
            }
            else
            {
                var viewModel = BindingContext as WalkthroughViewModel;
                viewModel.CloseCommand?.Execute();
            }
        }

        private async Task GoToIndex()
        {
            var viewModel = BindingContext as WalkthroughViewModel;
            // A missing view model or a negative saved index leaves the current page as it is.
            if(viewModel == null || viewModel.SaveTabIndex < 0)
            {
                return;
            }
            var idx = viewModel.SaveTabIndex;
            // With 4 pages, a saved index of 3 shows the last page, while 4 or more closes the
            // introduction, so an out-of-range index never reaches Children.
            if (idx < Children.Count)
            {
                var newIdx = idx;
                CurrentPage = Children[newIdx];
            }
            else
            {
                viewModel = BindingContext as WalkthroughViewModel;
                viewModel.CloseCommand?.Execute();
            }
        }

        private async Task Close()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = BindingContext as WalkthroughViewModel;
            viewModel.CloseAction = Close;
            viewModel.MoveNextAction = GoToStep;
            viewModel.MoveToIndexAction = GoToIndex;
            // Index and count are stored before the jump, so the view model has them even when no
            // page change follows. GoToIndex has no await inside, so it completes before
            // OnAppearing returns.
            SetTabIndex();
            SetTabCount();
            GoToIndex();

        }

        protected override async void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            // Non-video pages pass this empty string, which clears a URL left by an earlier video
            // page.
            string videoUrl = "";
            SetTabCount();
            if (CurrentPage is WalkthroughFlatStepItemTemplate)
            {
                var page = CurrentPage as WalkthroughFlatStepItemTemplate;
                SetVideoUrl(videoUrl);
                // The view model is updated before the animation is awaited, so its index and URL
                // are already current while the page animates in.
                await page.AnimateIn();
            }
            else
            if (CurrentPage is WalkthroughFlatVideoItemTemplate)
            {
                var page = CurrentPage as WalkthroughFlatVideoItemTemplate;
                videoUrl = page?.VideoUri;
                SetVideoUrl(videoUrl);
                
                await page.AnimateIn();
            }
            else
            if (CurrentPage is WalkthroughFlatImageItemTemplate)
            {
                var page = CurrentPage as WalkthroughFlatImageItemTemplate;
                SetVideoUrl(videoUrl);
                await page.AnimateIn();
            }
        }

        private void SetVideoUrl(string videoUrl)
        {
            var viewModel = BindingContext as WalkthroughViewModel;
            if (viewModel != null)
            {
                viewModel.VideoUrl = videoUrl;
                // The index is stored here too, so only pages of the three template types update
                // TabIndex on a change.
                var index = Children.IndexOf(CurrentPage);
                viewModel.TabIndex = index;
            }
        }

        private void SetTabIndex()
        {
            var viewModel = BindingContext as WalkthroughViewModel;
            if (viewModel != null)
            {
                var index = Children.IndexOf(CurrentPage);
                viewModel.TabIndex = index;
            }
        }
        private void SetTabCount()
        {
            var viewModel = BindingContext as WalkthroughViewModel;
            if (viewModel != null)
            {
                // With 4 pages this stores 4, while TabIndex runs from 0 to 3.
                var index = Children.Count;
                viewModel.TabCount = index;
            }
        }

    }
}
