/*
 * Client-side messaging calls. Each method builds a small anonymous object, posts it to a relative
 * api route through the base class's PostRequestAsync, reads the reply as text and maps it into a
 * result contract. When the content is null, parsing is skipped and the freshly built contract is
 * returned. Most methods infer success from the raw text: a body without the substring
 * "StatusCode" is treated as a bare payload and gets StatusCode 0, while a body containing it
 * keeps the status the server sent. Exceptions while reading or parsing the reply are caught and
 * become StatusCode -1; exceptions from the request itself are not caught here.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.User;
namespace MelviRix.APIService.ConversionService
{
    public class ConversationApiService : ApiServiceBase, IConversationApiService
    {
        /// <summary>
        ///     Implementation of web api method to search message recipients
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="searchString"></param>
        /// <returns></returns>
        public async Task<UsersContract> SearchRecipients(string userID, string searchString)
        {
            var result = new UsersContract();
            // Only the search text is posted. The reply must be a bare JSON array of users, so an
            // object-shaped body fails deserialization and ends as StatusCode -1.
            HttpContent httpcontent = await PostRequestAsync($"api/Users", new { SearchString = searchString }, null);

            if (httpcontent != null)
            {
                try
                {
                    var response = await httpcontent.ReadAsStringAsync();
                    result.Users = JsonConvert.DeserializeObject<System.Collections.Generic.List<UserContract>>(response);
                    result.StatusCode = 0;
                }
                catch (Exception)
                {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        ///     Implementation of Web Api to create a new conversation
        /// </summary>
        /// <param name="conversation"></param>
        /// <returns></returns>
        public async Task<AddConversationResultContract> CreateConversation(AddConversationContract conversation)
        {
            var result = new AddConversationResultContract();
            // Only Subject, UserIds and Message are forwarded. A null conversation throws here,
            // before any request is sent.
            HttpContent httpcontent = await PostRequestAsync($"api/CreateConversation", new { Subject = conversation.Subject, UserIds = conversation.UserIds, Message = conversation.Message }, null);

            if (httpcontent != null)
            {
                try
                {
                    var response = await httpcontent.ReadAsStringAsync();
                    // Deserialization replaces the fresh instance, so a literal JSON null response
                    // makes result null; the catch block then starts from a fresh contract.
                    result = JsonConvert.DeserializeObject<AddConversationResultContract>(response);
                    // This is a plain substring test on the raw text, so the word counts even
                    // inside a value. A body without it gets 0, while {"StatusCode":2} keeps 2 as
                    // deserialized.
                    if (!response.Contains("StatusCode"))
                    {
                        result.StatusCode = 0;
                    }
                }
                catch (Exception)
                {
                    // If DeserializeObject itself threw, result still holds the instance from the
                    // start, so only its status is overwritten.
                    result = result ?? new AddConversationResultContract();
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        ///     Implementation of web api method to get conversations
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public async Task<ConversationsContract> GetConversations(string userID)
        {
            var result = new ConversationsContract();
            // Sends an empty string as the body; this method passes no filter.
            HttpContent httpcontent = await PostRequestAsync($"api/Conversations", "", null);
            if (httpcontent != null)
            {
                try
                {
                    var response = await httpcontent.ReadAsStringAsync();
                    // The reply has two shapes. An object mentioning StatusCode is deserialized
                    // whole, keeping the server's status and message, and it keeps the
                    // initializer's empty list if it lacks ConversationList. Anything else is read
                    // as a bare array: for example, [{...},{...}] gives two entries and StatusCode
                    // 0.
                    if (response.Contains("StatusCode"))
                    {
                        result = JsonConvert.DeserializeObject<ConversationsContract>(response);
                    }
                    else
                    {
                        result.ConversationList = JsonConvert.DeserializeObject<System.Collections.Generic.List<ConversationContract>>(response);
                        result.StatusCode = 0;
                    }
                }
                catch (Exception)
                {
                    // Neither branch has replaced result when this runs, so ConversationList is
                    // still the initializer's empty list.
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        ///     Implementation of web api method to get messages
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="conversationId"></param>
        /// <returns></returns>
        public async Task<ConversationMessagesContract> GetMessages(string userID, int conversationId)
        {
            var result = new ConversationMessagesContract();
            // Only the conversation id is posted. The reply is deserialized whole, so a bare array
            // fails and ends as -1.
            HttpContent httpcontent = await PostRequestAsync($"api/Messages", new { ConversationID = conversationId }, null);

            if (httpcontent != null)
            {
                try
                {
                    var response = await httpcontent.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<ConversationMessagesContract>(response);
                    if (!response.Contains("StatusCode"))
                    {
                        result.StatusCode = 0;
                    }
                }
                catch (Exception)
                {
                    // Covers two cases: a parse failure, where result is still the initial
                    // contract, and a literal null reply, where result became null and the status
                    // assignment threw.
                    result = result ?? new ConversationMessagesContract();
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        ///     Implementation of Web Api method to post a reply message
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public async Task<ReplyMessageResultContract> SendReplyMessage(ReplyMessageContract message)
        {
            var result = new ReplyMessageResultContract();
            // Only ConversationId and Body are forwarded, and the reply is parsed whole into the
            // result type.
            HttpContent httpcontent = await PostRequestAsync($"api/PostMessage", new { ConversationID = message.ConversationId, Body = message.Body }, null);
            if (httpcontent != null)
            {
                try
                {
                    var response = await httpcontent.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<ReplyMessageResultContract>(response);
                    if (!response.Contains("StatusCode"))
                    {
                        result.StatusCode = 0;
                    }
                }
                catch (Exception)
                {
                    // As in the other methods, this restores a contract if a null reply left
                    // result null.
                    result = result ?? new ReplyMessageResultContract();
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        /// <summary>
        ///     Implementation of Webi Api method to update last read message.
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public async Task<UpdateLastReadMessageResultContract> UpdateLastReadMessage(UpdateLastReadMessageContract message)
        {
            var result = new UpdateLastReadMessageResultContract();
            // Posts the conversation and message ids. The reply text is only inspected, never
            // deserialized.
            HttpContent httpcontent = await PostRequestAsync($"api/Updatelastreadmessage", new { ConversationID = message.ConversationId, MessageID = message.MessageId }, null);
            if (httpcontent != null)
            {
                try
                {
                    var response = await httpcontent.ReadAsStringAsync();
                    // Only the word's absence is checked. A body containing StatusCode leaves
                    // result as constructed, so no server status or message reaches the caller.
                    if (!response.Contains("StatusCode"))
                    {
                        result.StatusCode = 0;
                    }
                }
                catch (Exception)
                {
                    // Nothing is parsed here, so only reading the content can lead to this branch.
                    result.StatusCode = -1;
                }
            }
            return result;
        }
    }
}
