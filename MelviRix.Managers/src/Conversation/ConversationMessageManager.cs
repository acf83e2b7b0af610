/*
 * Keeps the local Realm store of conversation messages in step with a remote conversation API, and
 * reads messages back from that store. Local reads query Realm directly and return live objects
 * from a Realm that stays open. The three remote operations share one shape. Each calls the API
 * only when IsInternetAvailable reports a connection and maps the contract to an entity. It sets
 * StatusCode to 100 when offline and 101 when the call throws, and writes to Realm only when the
 * code ends up 0. Every write first looks up the ConversationDto by id and skips the write without
 * error if that conversation is not stored locally.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MelviRix.Common.Network;
using MelviRix.Common.Mapper;
using MelviRix.Entities;
using MelviRix.Repository;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.ConversionService;
using Realms;
using MelviRix.Repository.DataObjects;

namespace MelviRix.Managers.Conversation
{
    /// <summary>
    /// Relies on ManagerBase for IsInternetAvailable and Mapper. The conversation and message
    /// repositories serve here only as sources of Realm instances, and the queries themselves run
    /// against the Realm API.
    /// </summary>
    public class ConversationMessageManager : ManagerBase, IConversationMessageManager
    {
        private readonly IConversationRepository _conversationRepository;
        private readonly IConversationMessageRepository _conversationMessageRepository;
        private readonly IConversationParticipantRepository _conversationParticipantRepository;
        private readonly IConversationApiService _conversationApiService;

        public ConversationMessageManager(INetworkConnectivity networkConnectivity
            , IServiceEntityMapper mapper
            , IConversationRepository conversationRepository
            , IConversationMessageRepository conversationMessageRepository
            , IConversationParticipantRepository conversationParticipantRepository
            , IConversationApiService conversationApiService
            )
            : base(networkConnectivity, mapper)
        {
            _conversationApiService = conversationApiService;
            _conversationRepository = conversationRepository;
            _conversationMessageRepository = conversationMessageRepository;
            _conversationParticipantRepository = conversationParticipantRepository;
        }

        /// <summary>
        /// Filters on the ConversationId field and sorts by DateSent ascending, so the oldest
        /// message comes first. The query is returned unevaluated, so it runs when enumerated and
        /// reflects writes made after this call.
        /// </summary>
        public IQueryable<ConversationMessageDto> GetLocalConversationMessages(int conversationId)
        {
            var realm = _conversationMessageRepository.GetRealm();

            var conversationList = 
                realm.All<ConversationMessageDto>()
                .Where(x => x.ConversationId == conversationId)
                .OrderBy(x => x.DateSent);

            return conversationList;
        }

        /// <summary>
        /// Returns null both when the conversation is missing locally and when it has no messages.
        /// The returned object is live, and the Realm it came from is left open here so that its
        /// fields stay readable, as with GetLocalConversationMessages.
        /// </summary>
        public ConversationMessageDto GetLatestConversationMessage(int conversationId)
        {
            var realm = _conversationMessageRepository.GetRealm();
            {
                var conversation = realm
                    .All<ConversationDto>()
                    .FirstOrDefault(x => x.ConversationId == conversationId);

                if (conversation != null)
                {
                    // Sorting ascending and taking the last match yields the newest message.
                    // Unlike GetLocalConversationMessages, this matches on the Conversation link
                    // rather than the ConversationId field, so it finds only messages whose link
                    // was set, as the writes in this class do.
                    return realm
                        .All<ConversationMessageDto>()
                        .OrderBy(x => x.DateSent)
                        .LastOrDefault(x => x.Conversation == conversation)
                        ;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns only a status code, and the fetched messages reach callers through the local
        /// store, for example via GetLocalConversationMessages. Any non-zero mapped status other
        /// than 100 is reported as 101, so a mapped status of 5 comes back as 101.
        /// </summary>
        public async Task<ConversationMessageSyncResultEntity> GetConversationMessages(string username, int conversationId)
        {
            var resultEntity = new ConversationMessagesEntity();
            var conversationMessagesContract = new ConversationMessagesContract();

            try
            {
                if (IsInternetAvailable())
                {
                    conversationMessagesContract = await _conversationApiService.GetMessages(username, conversationId);
                    resultEntity = Mapper.Map<ConversationMessagesEntity>(conversationMessagesContract);
                }
                else
                {
                    resultEntity.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                resultEntity.StatusCode = 101;
            }

            var syncResultEntity = new ConversationMessageSyncResultEntity();

            if (resultEntity.StatusCode == 0)
            {
                // Messages are written in DateSent order, oldest first.
                resultEntity.Messages = resultEntity.Messages.OrderBy(x => x.DateSent).ToList();

                // The Realm is opened inside the background delegate because a Realm instance may
                // only be used on the thread that opened it. The conversation lookup and the write
                // must therefore both happen there.
                await Task.Run(() =>
                {
                    using (var realm = _conversationRepository.GetRealm())
                    {
                        var conversation = realm
                            .All<ConversationDto>()
                            .FirstOrDefault(x => x.ConversationId == conversationId);

                        if (conversation != null)
                        {

                            // All messages go into one write transaction, so the batch is
                            // committed together or not at all if mapping or adding throws.
                            realm.Write(() =>
                            {
                                foreach (var message in resultEntity.Messages)
                                {
                                    var newMessage = Mapper.Map<ConversationMessageDto>(message);

                                    newMessage.Conversation = conversation;
                                    // The stored DateSent is a DateTimeOffset. This constructor
                                    // gives a UTC-kind DateTime a zero offset and any other kind
                                    // the local offset.
                                    newMessage.DateSent = new DateTimeOffset(message.DateSent);
                                    // Direction comes from comparing the sender with the syncing
                                    // user. With username "user1", a message sent by "user1" is
                                    // Outgoing and one from anyone else is Incoming.
                                    newMessage.MessageType = username == message.Sender ? "Outgoing" : "Incoming";

                                    // With update set to true, an object whose primary key is
                                    // already stored replaces the stored one instead of being
                                    // added again. This way, re-syncing the same messages does not
                                    // duplicate them.
                                    realm.Add(newMessage, true);
                                }
                            });
                        }
                    }
                });

                syncResultEntity.StatusCode = 0;
                resultEntity.Message = "";
            }
            else
            {
                if (resultEntity.StatusCode == 100)
                {
                    syncResultEntity.StatusCode = 100;
                }
                else
                {
                    syncResultEntity.StatusCode = 101;
                }
            }

            return syncResultEntity;
        }

        /// <summary>
        /// Unlike the other remote methods, this returns the mapped API result itself, so callers
        /// see the server's fields as well as the status code. The locally stored reply is built
        /// from that result, not from the outgoing entity, so it carries the sender and send time
        /// the server reports.
        /// </summary>
        public async Task<ReplyMessageResultEntity> SendReplyMessage(ReplyMessageEntity entity)
        {
            var resultEntity = new ReplyMessageResultEntity();
            var replyMessageResultContract = new ReplyMessageResultContract();


            try
            {
                if (IsInternetAvailable())
                {
                    var replyMessageContract = Mapper.Map<ReplyMessageContract>(entity);
                    replyMessageResultContract = await _conversationApiService.SendReplyMessage(replyMessageContract);
                    resultEntity = Mapper.Map<ReplyMessageResultEntity>(replyMessageResultContract);
                }
                else
                {
                    resultEntity.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                resultEntity.StatusCode = 101;
            }

            if (resultEntity.StatusCode == 0)
            {
                // This write runs on the caller's thread, not inside Task.Run as in
                // GetConversationMessages.
                using (var realm = _conversationRepository.GetRealm())
                {
                    var conversation = realm.All<ConversationDto>().FirstOrDefault(x => x.ConversationId == entity.ConversationId);

                    if (conversation != null)
                    {
                        realm.Write(() =>
                        {
                            var conversationMessage = Mapper.Map<ConversationMessageDto>(resultEntity);

                            conversationMessage.Conversation = conversation;
                            conversationMessage.DateSent = new DateTimeOffset(resultEntity.DateSent);
                            // Direction compares the outgoing entity's Username with the returned
                            // Sender, the same rule used when syncing.
                            conversationMessage.MessageType = entity.Username == resultEntity.Sender ? "Outgoing" : "Incoming";

                            realm.Add(conversationMessage, true);
                        });
                    }
                }
            }

            return resultEntity;
        }


        /// <summary>
        /// Interprets the server status before the shared status handling. A null mapping becomes
        /// 101 and a status of -1 becomes 100. Any other status, including a non-zero one, is
        /// treated as success and becomes 0.
        /// </summary>
        public async Task<ConversationMessageSyncResultEntity> UpdateLastReadMessage(UpdateLastReadMessageEntity entity)
        {
            var resultEntity = new UpdateLastReadMessageResultEntity();
            var updateLastReadMessageResultContract = new UpdateLastReadMessageResultContract();

            try
            {
                if (IsInternetAvailable())
                {
                    var updateLastReadMessageContract = Mapper.Map<UpdateLastReadMessageContract>(entity);
                    updateLastReadMessageResultContract = await _conversationApiService.UpdateLastReadMessage(updateLastReadMessageContract);
                    resultEntity = Mapper.Map<UpdateLastReadMessageResultEntity>(updateLastReadMessageResultContract);
                    if (resultEntity == null)
                    {
                        resultEntity = new UpdateLastReadMessageResultEntity();
                        resultEntity.StatusCode = 101;
                    }
                    else if (resultEntity.StatusCode == -1)
                    {
                        resultEntity.StatusCode = 100;
                    }
                    else
                    {
                        resultEntity.StatusCode = 0;
                        resultEntity.Message = "";
                    }
                }
                else
                {
                    resultEntity.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                resultEntity.StatusCode = 101;
            }

            var syncResultEntity = new ConversationMessageSyncResultEntity();

            if (resultEntity.StatusCode == 0)
            {
                using (var realm = _conversationRepository.GetRealm())
                {
                    var conversation = realm
                        .All<ConversationDto>()
                        .FirstOrDefault(x => x.ConversationId == entity.ConversationId);

                    if (conversation != null)
                    {
                        // Records the read marker locally and recomputes IsRead. With
                        // LatestMessageId 42, marking message 42 sets IsRead to true, while
                        // marking 40 sets it to false.
                        realm.Write(() =>
                        {
                            conversation.LastReadMessageId = entity.MessageId;
                            conversation.IsRead = conversation.LastReadMessageId == conversation.LatestMessageId;

                            realm.Add(conversation, true);
                        });
                    }
                }
                
                syncResultEntity.StatusCode = 0;
                resultEntity.Message = "";
            }
            else
            {
                if (resultEntity.StatusCode == 100)
                {
                    syncResultEntity.StatusCode = 100;
                }
                else
                {
                    syncResultEntity.StatusCode = 101;
                }
            }

            return syncResultEntity;
        }
    }
}
