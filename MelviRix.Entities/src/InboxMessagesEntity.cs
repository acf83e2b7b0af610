/*
 * Inbox data meant for binding. It covers a result holding short message entries, a full message
 * entry, and a request and result pair for marking messages by id. The short and full entry types
 * share their fields except MessageContent. Both derive from Prism's BindableBase, but only
 * IsRead, HasAttachment and MessageContentCaption go through SetProperty and raise
 * PropertyChanged. Their other auto-properties change without notice. The constructors fill
 * Conversations and InboxMessageIds with empty lists.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;

namespace MelviRix.Entities
{
    public class InboxMessagesEntity : BaseEntity
    {
        /// <summary>
        /// Declared as a public field rather than a property, unlike the other lists in these
        /// entities.
        /// </summary>
        public List<InboxMessageShortEntity> Conversations;

        public InboxMessagesEntity() {
            this.Conversations = new List<InboxMessageShortEntity>();
        }
    }

    public class InboxMessageShortEntity : BindableBase
    {
        public int Id { get; set; }
        public int InboxMessageId { get; set; }

        public string MessageTitle { get; set; }

        public string From { get; set; }
        public DateTime DateSent { get; set; }
        public DateTime LastUpdated { get; set; }

        public DateTime? DateDeleted { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Backing field for IsRead. Assign through the property so bound views are notified.
        /// </summary>
        private bool _isRead;
        public bool IsRead
        {
            get
            {
                return _isRead;
            }
            set
            {
                // SetProperty stores the value and raises PropertyChanged only when it differs.
                // For example, setting true over true raises nothing.
                SetProperty(ref _isRead, value);
            }
        }

        private bool _hasAttachment;
        public bool HasAttachment
        {
            get
            {
                return _hasAttachment;
            }
            set
            {
                SetProperty(ref _hasAttachment, value);
            }
        }

        private string _messageContentCaption;
        public string MessageContentCaption
        {
            get
            {
                return _messageContentCaption;
            }
            set
            {
                SetProperty(ref _messageContentCaption, value);
            }
        }
    }

    public class InboxMessageEntity : BindableBase
    {
        public int Id { get; set; }
        public int InboxMessageId { get; set; }

        public string MessageTitle { get; set; }
        /// <summary>
        /// The one member missing from the short form. It is a plain auto-property, so changing it
        /// raises no notification.
        /// </summary>
        public string MessageContent { get; set; }

        public string From { get; set; }
        public DateTime DateSent { get; set; }
        public DateTime LastUpdated { get; set; }

        public DateTime? DateDeleted { get; set; }
        public bool IsDeleted { get; set; }

        private bool _isRead;
        public bool IsRead
        {
            get
            {
                return _isRead;
            }
            set
            {
                SetProperty(ref _isRead, value);
            }
        }

        private bool _hasAttachment;
        public bool HasAttachment
        {
            get
            {
                return _hasAttachment;
            }
            set
            {
                SetProperty(ref _hasAttachment, value);
            }
        }

        private string _messageContentCaption;
        public string MessageContentCaption
        {
            get
            {
                return _messageContentCaption;
            }
            set
            {
                SetProperty(ref _messageContentCaption, value);
            }
        }
    }

    public class InboxMessageMarkingEntity
    {
        public string UserID { get; set; }
        /// <summary>
        /// Ids of the messages to mark. The constructor starts it empty so Add works on a new
        /// instance.
        /// </summary>
        public List<int> InboxMessageIds { get; set; }

        public InboxMessageMarkingEntity() {
            this.InboxMessageIds = new List<int>();
        }
    }

    /// <summary>
    /// Carries only BaseEntity's message and status code.
    /// </summary>
    public class InboxMessageMarkingResultEntity : BaseEntity
    {
         
    }
}
