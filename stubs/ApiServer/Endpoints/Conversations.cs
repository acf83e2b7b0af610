// Stands in for the company's back end: conversations between a user and the offices, and their messages.
using System;
using System.Collections.Generic;
using System.Linq;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.User;
using Microsoft.AspNetCore.Builder;

namespace ApiServer
{
    /// <summary>A conversation: its participants' user names, its messages, and what each has read.</summary>
    public class Conversation
    {
        public int ConversationId { get; set; }
        public string Subject { get; set; }
        public List<string> Participants { get; set; } = new List<string>();
        public List<ConversationMessageContract> Messages { get; set; } = new List<ConversationMessageContract>();
        public Dictionary<string, int> LastRead { get; set; } = new Dictionary<string, int>();
    }

    public partial class Store
    {
        public List<Conversation> Conversations { get; set; } = new List<Conversation>();
    }

    public static class Conversations
    {
        public static void Map(WebApplication app, Store store)
        {
            // Body {SearchString}: the people at the offices whose name holds it (all for none).
            app.Serve(store, "api/Users", true, c =>
            {
                var search = c.Str("SearchString")?.Trim() ?? string.Empty;
                return store.Staff.Where(x => $"{x.FirstName} {x.LastName}".IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(x => new UserContract { UserId = x.Id, FirstName = x.FirstName, LastName = x.LastName }).ToList();
            });

            // Body {Subject, UserIds, Message}: a new conversation of the token's user with those
            // people, opened by the message.
            app.Serve(store, "api/CreateConversation", true, c =>
            {
                var subject = c.Str("Subject")?.Trim();
                var message = c.Str("Message")?.Trim();
                var ids = c.Body.GetValue("UserIds", StringComparison.OrdinalIgnoreCase)?.ToObject<int[]>() ?? new int[0];
                var staff = store.Staff.Where(x => ids.Contains(x.Id)).ToList();
                if (string.IsNullOrEmpty(subject) || string.IsNullOrEmpty(message) || staff.Count == 0)
                {
                    return new AddConversationResultContract { StatusCode = 1, Message = "Subject, message and a recipient are needed" };
                }
                var conversation = new Conversation { ConversationId = store.Conversations.Select(x => x.ConversationId).DefaultIfEmpty().Max() + 1, Subject = subject };
                conversation.Participants.Add(c.User.Username);
                conversation.Participants.AddRange(staff.Select(x => x.Username));
                store.Conversations.Add(conversation);
                Post(store, conversation, c.User.Username, message);
                return Api.Ok(new AddConversationResultContract());
            });

            // A bare array of the token's user's conversations, the latest first.
            app.Serve(store, "api/Conversations", true, c => store.Conversations
                .Where(x => x.Participants.Contains(c.User.Username) && x.Messages.Count > 0)
                .Select(x =>
                {
                    var latest = x.Messages.OrderBy(m => m.DateSent).Last();
                    return new ConversationContract
                    {
                        ConversationId = x.ConversationId,
                        Subject = x.Subject,
                        Sender = store.NameOf(latest.Sender),
                        LatestMessageId = latest.MessageId,
                        LatestMessage = latest.Body,
                        DateLatestMessageSent = latest.DateSent,
                        LastReadMessageId = x.LastRead.TryGetValue(c.User.Username, out var read) ? read : (int?)null,
                        Participants = x.Participants.Where(p => p != c.User.Username).Select(store.NameOf).ToList()
                    };
                })
                .OrderByDescending(x => x.DateLatestMessageSent).ToList());

            // Body {ConversationID}: its messages, oldest first.
            app.Serve(store, "api/Messages", true, c =>
            {
                var conversation = Of(store, c);
                if (conversation == null)
                {
                    return new ConversationMessagesContract { StatusCode = 102, Message = "No such conversation" };
                }
                return Api.Ok(new ConversationMessagesContract
                {
                    Subject = conversation.Subject,
                    Participants = conversation.Participants.Select(store.NameOf).ToList(),
                    Messages = conversation.Messages.OrderBy(m => m.DateSent).ToList()
                });
            });

            // Body {ConversationID, Body}: the posted message.
            app.Serve(store, "api/PostMessage", true, c =>
            {
                var conversation = Of(store, c);
                var body = c.Str("Body");
                if (conversation == null || string.IsNullOrWhiteSpace(body))
                {
                    return new ReplyMessageResultContract { StatusCode = 1, Message = "No such conversation or no text" };
                }
                var posted = Post(store, conversation, c.User.Username, body);
                return Api.Ok(new ReplyMessageResultContract
                {
                    MessageId = posted.MessageId,
                    Body = posted.Body,
                    DateSent = posted.DateSent,
                    Sender = posted.Sender,
                    SenderName = posted.SenderName,
                    ConversationId = posted.ConversationId
                });
            });

            // Body {ConversationID, MessageID}. The client counts a reply without StatusCode as
            // done, so the reply is what was kept.
            app.Serve(store, "api/Updatelastreadmessage", true, c =>
            {
                var conversation = Of(store, c);
                var messageId = c.Int("MessageID");
                if (conversation == null || messageId == null || !conversation.Messages.Any(m => m.MessageId == messageId))
                {
                    return Api.Status(1, "No such message");
                }
                conversation.LastRead[c.User.Username] = messageId.Value;
                return new UpdateLastReadMessageContract { Username = c.User.Username, ConversationId = conversation.ConversationId, MessageId = messageId.Value };
            });
        }

        static Conversation Of(Store store, Call c)
        {
            var id = c.Int("ConversationID");
            return store.Conversations.FirstOrDefault(x => x.ConversationId == id && x.Participants.Contains(c.User.Username));
        }

        static ConversationMessageContract Post(Store store, Conversation conversation, string sender, string body)
        {
            var message = new ConversationMessageContract
            {
                MessageId = store.Conversations.SelectMany(x => x.Messages).Select(m => m.MessageId).DefaultIfEmpty().Max() + 1,
                Body = body.Trim(),
                DateSent = DateTime.Now,
                Sender = sender,
                SenderName = store.NameOf(sender),
                ConversationId = conversation.ConversationId
            };
            conversation.Messages.Add(message);
            conversation.LastRead[sender] = message.MessageId;
            return message;
        }
    }
}
