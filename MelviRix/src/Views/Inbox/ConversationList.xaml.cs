/*
 * Code-behind for a Xamarin.Forms page that turns typing in a search entry into debounced searches
 * on its view model. The constructor builds an observable over the entry's TextChanged event that
 * emits the latest text after 0.7 seconds without change. OnAppearing subscribes to it on new
 * navigation, sets the search string and runs the search on the main thread. The subscription is
 * disposed with the view model.
 */
using MelviRix.ViewModels;
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Xamarin.Forms;
using System.Reactive.Disposables;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using MelviRix.CustomControls.EntryControl;
using Xamarin.Forms.Xaml;
using Prism.Navigation;

namespace MelviRix.Views.Inbox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationList : ContentPage
    {
        protected readonly CompositeDisposable SubscriptionDisposables = new CompositeDisposable();

        private IObservable<string> textEntryObservable;
        public ConversationList()
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            // Nothing is attached to TextChanged until subscription; Throttle emits on the task
            // pool, hence the later main-thread hop.
            textEntryObservable = Observable.FromEventPattern<Xamarin.Forms.TextChangedEventArgs>(x => EntrySearch.TextChanged += x, x => EntrySearch.TextChanged -= x)
                .Throttle(TimeSpan.FromSeconds(0.7), TaskPoolScheduler.Default)
                .Select(args => args.EventArgs.NewTextValue);
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press handled, so default back navigation does not also
            // run.
            return true;
        }
        protected override void OnAppearing()
        {
            var vm = BindingContext as ConversationListViewModel;

            // Restricting to New navigation stops revisits from stacking duplicate subscriptions,
            // each firing its own search.
            if (vm.NavigationMode == NavigationMode.New)
            {
                textEntryObservable
                    .Subscribe(text => {
                        Device.BeginInvokeOnMainThread(() => {
                            vm.SearchString = text;
                            vm.SearchConversations();
                        });
                    })
                     .DisposeWith(vm.SubscriptionDisposables);
            }
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
        }
    }
}
