/*
 * Fetches conversations and recipients from a remote API service and mirrors conversations and
 * their participants in a local Realm store. Every network method first checks
 * IsInternetAvailable. It maps contracts to entities through Mapper and reports the outcome in
 * StatusCode: 0 on success, 100 when there is no connection, and 101 when an exception is thrown
 * or a result is missing. Local reads query the Realm returned by a repository's GetRealm and hand
 * back conversations ordered newest first. GetConversations is the sync path: one write
 * transaction upserts each conversation and rebuilds its participant rows, and an unread summary
 * is then computed from the fetched list.
 */
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelviRix.APIService.ConversionService;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.User;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Entities.User;
using MelviRix.Repository;
using MelviRix.Repository.DataObjects;

namespace MelviRix.Managers.Conversation
{
    /// <summary>
    /// IsInternetAvailable and Mapper, used throughout, come from ManagerBase, which receives the
    /// connectivity and mapper constructor arguments.
    /// </summary>
    public class ConversationManager : ManagerBase, IConversationManager
    {
        /// <summary>
        /// In this class the repositories are only used for GetRealm; every query and write goes
        /// straight to the Realm they return.
        /// </summary>
        private readonly IConversationRepository _conversationRepository;
        private readonly IConversationMessageRepository _conversationMessageRepository;
        private readonly IConversationParticipantRepository _conversationParticipantRepository;
        private readonly IConversationApiService _conversationApiService;
        public ConversationManager(
            INetworkConnectivity networkConnectivity,
            IServiceEntityMapper mapper,
            IConversationRepository conversationRepository,
            IConversationMessageRepository conversationMessageRepository,
            IConversationParticipantRepository conversationParticipantRepository,
            IConversationApiService conversationApiService
        ) : base
        (
            networkConnectivity,
            mapper
        )
        {
            _conversationApiService = conversationApiService;
            _conversationRepository = conversationRepository;
            _conversationParticipantRepository = conversationParticipantRepository;
            _conversationMessageRepository = conversationMessageRepository;
        }

        #region Functions
        public void DeleteAllConversation()
        {
            // The wipe runs on a thread-pool thread and the method returns without waiting, so
            // callers get no signal when removal has finished. The realm is opened inside the task
            // because a Realm instance is bound to the thread that opens it.
            Task.Run(() =>
            {
                using (var realm = _conversationRepository.GetRealm())
                {
                    // All three types are removed inside one write transaction, so they are
                    // cleared together rather than leaving participants or messages without their
                    // conversations.
                    realm.Write(() =>
                    {
                        realm.RemoveAll<ConversationDto>();
                        realm.RemoveAll<ConversationParticipantDto>();
                        realm.RemoveAll<ConversationMessageDto>();
                    });
                }
            });
        }

        public async Task<UsersEntity> SearchRecipients(string username, string searchString)
        {
            var resultEntity = new UsersEntity();
            var apiResult = new UsersContract();

            try
            {
                if (IsInternetAvailable())
                {
                    apiResult = await _conversationApiService.SearchRecipients(username, searchString);
                    resultEntity = Mapper.Map<UsersEntity>(apiResult);
                    // The mapped status is normalised. A null mapping becomes 101 and a status of
                    // -1 becomes 100. Any other value, for example 5, is reported as success 0
                    // with an empty message.
                    if (resultEntity == null)
                    {
                        resultEntity = new UsersEntity();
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
            catch (Exception e)
            {
                // Any exception, from the service call or from mapping, yields 101. The other
                // fields keep whatever value they held when the exception was thrown.
                resultEntity.StatusCode = 101;
            }

            return resultEntity;
        }

        public async Task<AddConversationResultEntity> CreateConversation(AddConversationEntity entity)
        {
            var resultEntity = new AddConversationResultEntity();
            var apiResult = new AddConversationResultContract();
            try
            {
                if (IsInternetAvailable())
                {
                    var apiEntity = Mapper.Map<AddConversationContract>(entity);
                    apiResult = await _conversationApiService.CreateConversation(apiEntity);
                    // Unlike SearchRecipients, the StatusCode produced by mapping is passed back
                    // unchanged.
                    resultEntity = Mapper.Map<AddConversationResultEntity>(apiResult);
                }
                else
                {
                    resultEntity.StatusCode = 100;
                }
            }
            catch (Exception e)
            {
                resultEntity.StatusCode = 101;
            }
            return resultEntity;
        }

        public ConversationDto GetLocalConversation(int conversationId)
        {
            // Returns null when no stored conversation has this id.
            return _conversationRepository.GetRealm().All<ConversationDto>().FirstOrDefault(x => x.ConversationId == conversationId);
        }

        public IEnumerable<ConversationDto> SearchConversations(string stringSearch)
        {
            // A null or empty search returns the full ordered list from GetLocalConversations,
            // without filtering.
            stringSearch = stringSearch == null ? null : stringSearch.ToLower();
            if (string.IsNullOrEmpty(stringSearch))
            {
                return GetLocalConversations();
            }

            var realm = _conversationRepository.GetRealm();

            // Matches on subject or latest message text. ToList materialises the results so that
            // conversations matched through participants can be appended afterwards.
            var conversations = realm.All<ConversationDto>().Where(
                x =>
                    x.Subject.Contains(stringSearch, StringComparison.OrdinalIgnoreCase) ||
                    x.LatestMessage.Contains(stringSearch, StringComparison.OrdinalIgnoreCase)).ToList();

            var participants = realm.All<ConversationParticipantDto>().Where(x => x.DisplayName.Contains(stringSearch, StringComparison.OrdinalIgnoreCase)).ToList();

            // Each matching participant contributes its conversation unless one with the same
            // ConversationId is already listed. For example, if participants "ann" and "anna" of
            // conversation 7 both match "ann", conversation 7 is added only once.
            foreach (var participant in participants)
            {
                var conversation = participant.Conversation;
                if (conversations.Count(x => x.ConversationId == conversation.ConversationId) == 0) {
                    conversations.Add(conversation);
                }
            }

            // Sorting is redone here because appended conversations would otherwise sit at the end
            // regardless of date.
            conversations = conversations.OrderByDescending(x => x.DateLatestMessageSent).ToList();

            return conversations;
        }

        public IQueryable<ConversationDto> GetLocalConversations()
        {
            // Returns a Realm query ordered by latest message date, newest first, rather than a
            // materialised list.
            return _conversationRepository.GetRealm().All<ConversationDto>().AsQueryable<ConversationDto>().OrderByDescending(x => x.DateLatestMessageSent);
        }

        public IQueryable<ConversationParticipantDto> GetConversationParticipants(int conversationId)
        {
            var realm = _conversationParticipantRepository.GetRealm();
            var converation = realm.All<ConversationDto>().FirstOrDefault(x => x.ConversationId == conversationId);
            // Participants are matched by reference to the conversation object found above, not by
            // comparing ids.
            return realm.All<ConversationParticipantDto>().Where(x => x.Conversation == converation);
        }

        public async Task<ConversationSyncResultEntity> GetConversations(string username)
        {
            var resultEntity = new ConversationsEntity();
            var apiResult = new ConversationsContract();
            try
            {
                if (IsInternetAvailable())
                {
                    apiResult = await _conversationApiService.GetConversations(username);
                    resultEntity = Mapper.Map<ConversationsEntity>(apiResult);
                }
                else
                {
                    resultEntity.StatusCode = 100;
                }
            }
            catch (Exception e)
            {
                resultEntity.StatusCode = 101;
            }
            var syncResultEntity = new ConversationSyncResultEntity();
            // The local store is only touched after a successful fetch. Otherwise 100 passes
            // through and every other code is reported as 101.
            if (resultEntity.StatusCode == 0)
            {
               // Unlike DeleteAllConversation, this background work is awaited, so the store is
               // updated before the result is returned.
               await Task.Run(() =>
               {
                   using (var realm = _conversationRepository.GetRealm())
                   {
                       realm.Write(() =>
                       {
                           foreach (var conversation in resultEntity.ConversationList)
                           {
                               var conversationDto = Mapper.Map<ConversationDto>(conversation);
                               // The server DateTime is wrapped in a DateTimeOffset for storage. A
                               // conversation counts as read only when its latest message id
                               // equals the last read message id.
                               conversationDto.DateLatestMessageSent = new DateTimeOffset(conversation.DateLatestMessageSent);
                               conversationDto.IsRead = conversation.LatestMessageId == conversation.LastReadMessageId;
                               // update: true replaces an existing object with the same primary
                               // key instead of failing on a duplicate.
                               realm.Add(conversationDto, update: true);

                               //Removes all stored participants of the conversation
                               var participants = realm.All<ConversationParticipantDto>().AsQueryable<ConversationParticipantDto>().Where(x => x.Conversation == conversationDto);
                               foreach (var participant in participants)
                               {
                                   realm.Remove(participant);
                               }

                               //Adds all participants
                               foreach (var participant in conversation.Participants)
                               {
                                   // One participant row is created per display name, each
                                   // pointing at the upserted conversation object.
                                   realm.Add<ConversationParticipantDto>(new ConversationParticipantDto() { Conversation = conversationDto, DisplayName = participant });
                               }
                           }
                       });

                       // The summary is computed from the fetched list, outside the write
                       // transaction. For example, suppose A (latest 10, read 10, 3pm), B (latest
                       // 12, read 11, 2pm) and C (latest 20, read 18, 1pm) are fetched. B is the
                       // newest unread conversation, so its date is used, and UnreadCount is 2.
                       var lastMessage = resultEntity.ConversationList.OrderByDescending(x => x.DateLatestMessageSent).FirstOrDefault(x => x.LatestMessageId != x.LastReadMessageId);
                       // When nothing is unread, the current local time is used as the date.
                       syncResultEntity.LastUnreadMessageDate = lastMessage != null ? lastMessage.DateLatestMessageSent : DateTime.Now;
                       syncResultEntity.StatusCode = 0;
                       syncResultEntity.UnreadCount = resultEntity.ConversationList.Count(x => x.LatestMessageId != x.LastReadMessageId);
                       resultEntity.Message = "";
                   }

               });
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
        /// Runs the same fetch but only computes the unread summary, without writing anything to
        /// Realm. Neither branch sets StatusCode on the returned object.
        /// </summary>
        public async Task<ConversationSyncResultEntity> GetConversationsTest(string username)
        {
            // The whole body, including the API call, runs on a thread-pool thread.
            return await Task.Run(async () =>
            {
                var resultEntity = new ConversationsEntity();
                var apiResult = new ConversationsContract();
                try
                {
                    if (IsInternetAvailable())
                    {
                        apiResult = await _conversationApiService.GetConversations(username);
                        resultEntity = Mapper.Map<ConversationsEntity>(apiResult);
                    }
                    else
                    {
                        resultEntity.StatusCode = 100;
                    }
                }
                catch (Exception e)
                {
                    resultEntity.StatusCode = 101;
                }
                var syncResultEntity = new ConversationSyncResultEntity();
                if (resultEntity.StatusCode == 0)
                {
                    using (var realm = _conversationRepository.GetRealm())
                    {
                        var unreadCount = resultEntity.ConversationList.Count(x => x.LatestMessageId != x.LastReadMessageId);
                        var lastMessage = resultEntity.ConversationList.OrderByDescending(x => x.DateLatestMessageSent).FirstOrDefault(x => x.LatestMessageId != x.LastReadMessageId);
                        syncResultEntity.LastUnreadMessageDate = lastMessage != null ? lastMessage.DateLatestMessageSent : DateTime.Now;
                        syncResultEntity.UnreadCount = unreadCount;
                        return syncResultEntity;
                    }
                }
                else
                {
                    // Offline, an exception and any non-zero status all produce the same result:
                    // zero unread and the current time.
                    return new ConversationSyncResultEntity() { UnreadCount = 0, LastUnreadMessageDate = DateTime.Now };
                }

            });
        }
        #endregion
    }
}
