/*
 * Collects a new message's recipients, type, subject, body and page; the recipient list starts
 * empty rather than null, so callers can add to it directly.
 */
using MelviRix.Entities.User;
using System.Collections.Generic;

namespace MelviRix.Models
{
    public class ConversationTypeModel
    {
        public List<UserEntity> SelectedRecipients { get; set; } = new List<UserEntity>();
        public string MessageType { get; set; }
        public string Subject { get; set; }
        public string MessageBody { get; set; }
        public string Page { get; set; }
    }
}
