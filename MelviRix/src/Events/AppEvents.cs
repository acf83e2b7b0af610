using MelviRix.Entities;
using MelviRix.Models;
using MelviRix.Models.EventModels;
using Prism.Events;
using Prism.Navigation;

namespace MelviRix.Events
{
    /// <summary>
    /// Event to notify the application when custom navigation is triggered.
    /// </summary>
    public class CustomNavigateEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// Event to notify the application to change tab.
    /// </summary>
    public class CustomTabIndexEvent : PubSubEvent<int>
    {
    }

    /// <summary>
    /// Event to notify the application when applicant navigation is triggered.
    /// </summary>
    public class ApplicantCustomNavigateEvent : PubSubEvent<ApplicantCustomNavigateModel>
    {
    }

    /// <summary> 
    /// Event to notify the application when Conversation navigation is triggered.
    /// </summary>
    public class ConversationNavigateEvent : PubSubEvent<ConversationTypeModel>
    {
    }

    /// <summary> 
    /// Event to notify the application when Job navigation is triggered.
    /// </summary>
    public class JobNavigateEvent : PubSubEvent<JobNavigateModel>
    {
    }

    /// <summary> 
    /// Event to notify the application when Document navigation is triggered.
    /// </summary>
    public class DocumentNavigateEvent : PubSubEvent<DocumentNavigateModel>
    {
    }

    /// <summary>
    /// Published through Prism's event aggregator like the events above. Subscribers receive the
    /// NewConversationNavigateModel payload.
    /// </summary>
    public class NewConversationNavigateEvent : PubSubEvent<NewConversationNavigateModel>
    {
    }

    /// <summary>
    /// Subscribers receive the publisher's NavigationParameters object itself, so changes one
    /// subscriber makes to it are visible to later ones.
    /// </summary>
    public class InitializeTabbedChildrenEvent : PubSubEvent<NavigationParameters>
    {

    }

    public class MainMenuApplicantParametersEvent
    {

    }

    /// <summary>
    /// The MainMenuEntity payload is likewise passed to each subscriber by reference.
    /// </summary>
    public class MainMenuParametersEvent : PubSubEvent<MainMenuEntity>
    {

    }

    public class ApplicantMainMenuParametersEvent : PubSubEvent<ApplicantMainMenuEntity>
    {

    }
}
