/*
 * Turns typing in EntrySearch into receipt searches on the bound view model: text is throttled,
 * trimmed and, if not empty, stored in SearchString before SearchReceipts runs on the main thread.
 * The subscription lives from OnAppearing to OnDisappearing.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using Xamarin.Forms;
using MelviRix.ViewModels;
using Rg.Plugins.Popup.Pages;
using System.Reactive.Disposables;
using static MelviRix.ViewModels.ConversationReceiptSearchViewModel;

namespace MelviRix.Views.Inbox
{
    public partial class ConversationReceiptSearch : PopupPage
    {
        protected readonly CompositeDisposable SubscriptionDisposables = new CompositeDisposable();

        IObservable<string> textEntryObservable;

        public ConversationReceiptSearch()
        {
            InitializeComponent();

            // Nothing subscribes yet; the 0.7 s throttle passes on only the latest text once
            // typing pauses, on a pool thread.
            textEntryObservable = Observable
                .FromEventPattern<EventHandler<TextChangedEventArgs>, TextChangedEventArgs>(
                    x => EntrySearch.TextChanged += x,
                    x => EntrySearch.TextChanged -= x)
                .Throttle(TimeSpan.FromSeconds(0.7), TaskPoolScheduler.Default)
                .Select(args => args.EventArgs.NewTextValue);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button, so it cannot dismiss the popup.
            return true;
        }

        protected override void OnAppearing()
        {
            var vm = BindingContext as ConversationReceiptSearchViewModel;
            textEntryObservable.Subscribe(text =>
            {
                // Throttle delivers off the UI thread, so view-model work is marshalled back.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var searchString = text.Trim();
                    // Blank or whitespace-only input keeps the previous search.
                    if (searchString.Length > 0)
                    {
                        vm.SearchString = searchString;
                        await vm.SearchReceipts();
                    }
                });
            }).DisposeWith(SubscriptionDisposables);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Clear disposes the subscription but keeps the container usable for the next
            // OnAppearing.
            SubscriptionDisposables.Clear();
            base.OnDisappearing();
        }
    }
}
