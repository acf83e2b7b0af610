using Xamarin.Forms;

namespace MelviRix.Cell.Inbox
{
    /// <summary>
    /// Template of an inbox message row: the message cell, which marks unread messages itself.
    /// </summary>
    public class InboxListDataTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _messageTemplate = new DataTemplate(typeof(ReadMessageDataTemplate));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return _messageTemplate;
        }
    }
}
