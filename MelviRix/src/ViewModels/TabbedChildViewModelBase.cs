/*
 * Abstract base for tabbed child view models. It implements Prism's IActiveAware by storing
 * IsActive and passing RaiseIsActiveChanged as the change callback when IsActive is set. It also
 * supplies empty virtual navigation and Destroy hooks for subclasses to override.
 */
using Prism.Navigation;
using System;
using MelviRix.Managers.Notification;
using MelviRix.Helpers;
using Prism.Services;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Managers;
using MelviRix.Common.LocalStorage;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels
{
    public abstract class TabbedChildViewModelBase : BaseViewModel, Prism.IActiveAware
    {
        private bool _IsActive;

        /// <summary>
        /// Nothing in this class sets or reads IsInitalized.
        /// </summary>
        protected bool IsInitalized { get; set; }

        public TabbedChildViewModelBase()
        {

        }
        public bool IsActive
        {
            get
            {
                return _IsActive;
            }

            set
            {
                SetProperty(ref _IsActive, value, RaiseIsActiveChanged);
            }
        }

        public event EventHandler IsActiveChanged;

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        protected virtual void RaiseIsActiveChanged()
        {
            // With no subscribers, the null-conditional call does nothing.
            IsActiveChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {

        }

        public virtual void Destroy()
        {
        }
    }
}
