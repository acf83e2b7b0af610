/*
 * Extends the shared status and type filter flags with a bindable selection and enabled pair for
 * the current service and a vessel name string; each setter notifies only on change.
 */
namespace MelviRix.Entities.Document.DocumentRequirement
{
    public class CurrentServiceReqEntity : BaseServiceReqEntity
    {
        private bool _serviceSelected;
        private bool _serviceEnabled;
        private string _CurrentServiceVessel;
        public bool ServiceSelected { get => _serviceSelected; set => SetProperty(ref _serviceSelected, value); }
        public bool ServiceEnabled { get => _serviceEnabled; set => SetProperty(ref _serviceEnabled, value); }
        public string CurrentServiceVessel { get => _CurrentServiceVessel; set => SetProperty(ref _CurrentServiceVessel, value); }

    }
}
