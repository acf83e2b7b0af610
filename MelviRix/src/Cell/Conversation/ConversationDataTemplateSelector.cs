using MelviRix.Repository.DataObjects;
using Xamarin.Forms;

namespace MelviRix.Cell.Conversation
{
    /// <summary>
    /// Shows a conversation message as the user's own (MessageType "Outgoing") or as one received
    /// from the other participants.
    /// </summary>
    public class ConversationDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _incomingTemplate = new DataTemplate(typeof(IncomingMessageViewCell));
        private readonly DataTemplate _outgoingTemplate = new DataTemplate(typeof(OutgoingMessageViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var message = item as ConversationMessageDto;
            return message != null && message.MessageType == "Outgoing" ? _outgoingTemplate : _incomingTemplate;
        }
    }
}
