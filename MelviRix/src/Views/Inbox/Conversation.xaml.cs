/*
 * Keeps the conversation's message list scrolled to the newest message while the page is visible.
 * On appearing, it subscribes to changes in the view model's Messages collection and scrolls
 * listView to the last item; on disappearing, it removes that handler and, when leaving by back
 * navigation, drops the binding context.
 */
using System.Collections.Specialized;
using MelviRix.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Inbox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Conversation : ContentPage
    {
        /// <summary>
        /// Holds the exact collection the handler was added to, so OnDisappearing detaches it from
        /// that instance even if Messages is later replaced.
        /// </summary>
        private INotifyCollectionChanged subscribedMessages;
        private NotifyCollectionChangedEventHandler messagesChangedHandler;
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Conversation"/> class.
        /// </summary>
        public Conversation()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
        #endregion

        #region Method Overrides
        /// <summary>
        /// Handles the back button by navigating back.
        /// </summary>
        /// <returns>Always <c>true</c>.</returns>
        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so the platform's default back action
            // does not also run.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The binding context must be a ConversationViewModel here, since the cast yields null
            // otherwise.
            ConversationViewModel conversationVM = BindingContext as ConversationViewModel;

            // The handler is attached on every appearance and removed when the page disappears.
            messagesChangedHandler = (s, e) =>
            {
                // An empty collection, such as after a clear, has no last item, and indexing at
                // Count - 1 would be -1.
                if (conversationVM.Messages.Count > 0)
                {
                    var lastItem = conversationVM.Messages[conversationVM.Messages.Count - 1];
                    listView.ScrollTo(lastItem, ScrollToPosition.End, true);
                }
            };
            subscribedMessages = conversationVM.Messages;
            subscribedMessages.CollectionChanged += messagesChangedHandler;
        }

        protected override void OnDisappearing()
        {
            if (subscribedMessages != null)
            {
                subscribedMessages.CollectionChanged -= messagesChangedHandler;
                subscribedMessages = null;
            }
            ConversationViewModel conversationVM = BindingContext as ConversationViewModel;
            // Only back navigation clears the context; a page pushed on top keeps this one's view
            // model for when it reappears.
            if (conversationVM.NavigationMode == NavigationMode.Back)
            {
                BindingContext = null;
            }
            base.OnDisappearing();
        }
        #endregion
    }
}
