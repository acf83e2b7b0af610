using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// View model of the animated splash page shown before PIN input. The page binds nothing; it
    /// only fades its logo in.
    /// </summary>
    public class SplashPinInputViewModel : BaseViewModel
    {
        public SplashPinInputViewModel(INavigationService navigationService, IPageDialogService pageDialogService)
            : base(navigationService, pageDialogService)
        {
        }
    }
}
