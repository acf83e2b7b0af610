/*
 * Registers AutoMapper type maps between the API contract classes and the entity classes, so that
 * a mapper built from this profile can turn either kind of object into the other. All registration
 * happens in the constructor, which AutoMapper runs when the profile is added to a mapper
 * configuration; the maps can only be used once that configuration is built. Nearly every pair is
 * declared twice, once per direction, because each CreateMap call covers only the
 * source-to-destination direction it names. No member rules are given, so each map copies
 * properties by AutoMapper's naming conventions, and nested objects or collections of listed types
 * reuse the maps declared here.
 */
using AutoMapper;
using MelviRix.Entities.SeafarerProfile.PersonalID;
using MelviRix.APIService.Contracts.SeafarerProfile.PersonalID;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using MelviRix.APIService.Contracts.SeafarerProfile.NextOfKin;
using MelviRix.Entities.Document;
using MelviRix.APIService.Contracts.User;
using MelviRix.Entities.User;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.APIService.Contracts;
using MelviRix.Entities.Authentication;

namespace MelviRix.Common.Mapper.Profiles
{
    /// <summary>
    /// Inherits AutoMapper.Profile, whose protected CreateMap method is what every statement in the
    /// constructor calls; the base. prefix only makes that inheritance explicit and behaves the
    /// same as calling CreateMap directly.
    /// </summary>
    public class EntityContractProfile : AutoMapper.Profile
    {
        /// <summary>
        /// Holds only registrations and keeps no state of its own. Each call adds an independent
        /// pair, so reordering the calls or the regions does not change the configuration. When Map
        /// is called, AutoMapper looks up a map by its exact source and destination type pair.
        /// </summary>
        public EntityContractProfile()
        {
            #region BaseModel

            // Maps the shared base types. A derived pair below is not linked to this map, because
            // no Include or IncludeBase call is made, so each derived map copies its inherited
            // properties by name on its own. This map is used when BaseContract and BaseEntity are
            // themselves the source and destination types.
            base
            .CreateMap<BaseContract, BaseEntity>();

            // Reverse of the base map. Without it, mapping a BaseEntity to BaseContract would
            // throw a missing type map exception at run time, as would any pair that is not
            // registered in this constructor.
            base
            .CreateMap<BaseEntity, BaseContract>();

            #endregion

            #region SeafarerProfile

            #region Personal Information

            // Since there are no ForMember rules, a destination property that has no same-named
            // source property keeps whatever value the new destination object was constructed
            // with. A property named differently on the two sides is not copied at all.
            base
            .CreateMap<PersonalIDResultContract, PersonalIDResultEntity>();

            base
           .CreateMap<PersonalIDResultEntity, PersonalIDResultContract>();

            // If a result type holds PersonalIDContract values, mapping that result uses this map
            // for each of them. The same reuse applies to every nested type or collection element
            // type that appears in this file.
            base
            .CreateMap<PersonalIDContract, PersonalIDEntity>();

            base
           .CreateMap<PersonalIDEntity, PersonalIDContract>();

            // Update results get their own pair; the plain PersonalID maps above do not cover
            // them, because maps are matched by exact type.
            base
           .CreateMap<UpdatePersonalIDResultContract, UpdatePersonalIDResultEntity>();

            base
           .CreateMap<UpdatePersonalIDResultEntity, UpdatePersonalIDResultContract>();

            // Names beginning with Entities. or APIService. resolve through the enclosing MelviRix
            // namespace. They are written out where the namespace is not imported at the top of
            // the file, or where both sides would otherwise use the same short name.
            base
               .CreateMap<Entities.SeafarerProfile.ForceUpdateContactAddressEntity, APIService.Contracts.SeafarerProfile.ForceUpdateContactAddressContract>();

            // Contract-to-entity direction of the force-update address pair, completing the round
            // trip started on the line above.
            base
              .CreateMap<APIService.Contracts.SeafarerProfile.ForceUpdateContactAddressContract, Entities.SeafarerProfile.ForceUpdateContactAddressEntity >();

            #endregion

            #region Campaign status

            // The region label groups the contact-info update and activation check pairs; regions
            // are editor folding only and have no effect on mapping.
            base
                .CreateMap<UpdateContactInfoEntity, UpdateContactInfoContract>();

            base
                .CreateMap<UpdateContactInfoContract, UpdateContactInfoEntity>();

            base
               .CreateMap<APIService.Contracts.SeafarerProfile.ContactInformation.UpdateContactInformationResultContract, Entities.SeafarerProfile.ContactInformation.UpdateContactInformationResultEntity>();

            base
             .CreateMap<Entities.SeafarerProfile.ContactInformation.UpdateContactInformationResultEntity, APIService.Contracts.SeafarerProfile.ContactInformation.UpdateContactInformationResultContract>();

            // Activation check result pair; like the others, it copies only members whose names
            // match on both sides.
            base
                .CreateMap<ActivationCheckResultContract, ActivationCheckResultEntity>();

            base
                .CreateMap<ActivationCheckResultEntity, ActivationCheckResultContract>();

            #endregion

            #region General Information

            // General information pairs come in three shapes: update request, result and the
            // information itself. Each shape needs both directions, because mapping one shape does
            // not cover another.
            base
                .CreateMap<Entities.SeafarerProfile.UpdateGeneralInfoEntity, APIService.Contracts.SeafarerProfile.UpdateGeneralInfoContract>();

            base
                .CreateMap<APIService.Contracts.SeafarerProfile.UpdateGeneralInfoContract, Entities.SeafarerProfile.UpdateGeneralInfoEntity>();


            base
                .CreateMap<Entities.SeafarerProfile.GeneralInfoResultEntity, APIService.Contracts.SeafarerProfile.GeneralInfoResultContract>();

            base
                .CreateMap<APIService.Contracts.SeafarerProfile.GeneralInfoResultContract, Entities.SeafarerProfile.GeneralInfoResultEntity>();

            // Besides same-name copies, the default conventions also flatten. For example, a
            // destination property named AddressCity would be filled from a source property
            // Address that has a City property, when no AddressCity exists on the source.
            base
                .CreateMap<APIService.Contracts.SeafarerProfile.GeneralInfoContract, Entities.SeafarerProfile.GeneralInfoEntity>();

            base
                .CreateMap<Entities.SeafarerProfile.GeneralInfoEntity, APIService.Contracts.SeafarerProfile.GeneralInfoContract>();

            // The type names differ on the two sides (ContactContract and ContactInfoEntity),
            // which AutoMapper ignores; only the member names inside the two classes decide what
            // is copied.
            base
               .CreateMap <ContactContract, ContactInfoEntity> ();

            base
                .CreateMap <ContactInfoEntity, ContactContract>();
            #endregion

            #endregion
            #region Login

            // Login pairs start here. Under AutoMapper defaults, mapping a null source object
            // returns null rather than throwing, so a null login result stays null after mapping.
            base
                .CreateMap<APIService.Contracts.LoginResultContract, Entities.LoginResultEntity>();

            base
                .CreateMap<Entities.LoginResultEntity, APIService.Contracts.LoginResultContract>();

            // One-time password pair; its values are copied as they are, with no conversion beyond
            // matching member names and types.
            base
               .CreateMap<APIService.Contracts.OTPContract, Entities.OTPEntity>();

            base
               .CreateMap<Entities.OTPEntity, APIService.Contracts.OTPContract>();

            base
              .CreateMap<APIService.Contracts.SeafarerInfoContract, Entities.SeafarerInfoEntity>();

            base
              .CreateMap<Entities.SeafarerInfoEntity, APIService.Contracts.SeafarerInfoContract>();

            // Activation request and activation result are separate types with separate pairs,
            // declared one after the other.
            base
                .CreateMap<APIService.Contracts.UserActivationContract, Entities.UserActivationEntity>();

            base
                .CreateMap<Entities.UserActivationEntity, APIService.Contracts.UserActivationContract>();

            base
                .CreateMap<APIService.Contracts.UserActivationResultContract, Entities.UserActivationResultEntity>();

            base
                .CreateMap<Entities.UserActivationResultEntity, APIService.Contracts.UserActivationResultContract>();

            base
                .CreateMap<APIService.Contracts.UserCredentialsContract, Entities.UserCredentialsEntity>();

            base
                .CreateMap<Entities.UserCredentialsEntity, APIService.Contracts.UserCredentialsContract>();
            // User information and the registration variant below are distinct pairs; a
            // registration object cannot be mapped through the plain user information map.
            base
                .CreateMap<APIService.Contracts.UserInformationContract, Entities.UserInformationEntity>();

            base
                .CreateMap<Entities.UserInformationEntity, APIService.Contracts.UserInformationContract>();
            base
                .CreateMap<APIService.Contracts.UserInformationRegistrationContract, Entities.UserInformationRegistrationEntity>();

            base
                .CreateMap<Entities.UserInformationRegistrationEntity, APIService.Contracts.UserInformationRegistrationContract>();

            // OTP result pair, kept apart from the plain OTP pair above because lookup is by exact
            // type.
            base
                .CreateMap<APIService.Contracts.UserOTPResultContract, Entities.UserOTPResultEntity>();

            base
                .CreateMap<Entities.UserOTPResultEntity, APIService.Contracts.UserOTPResultContract>();

            // PIN update pair, the last one in the Login region.
            base
                .CreateMap<APIService.Contracts.UserPinUpdateContract, Entities.UserPinUpdateEntity>();

            base
                .CreateMap<Entities.UserPinUpdateEntity, APIService.Contracts.UserPinUpdateContract>();

            #endregion
            #region Inbox
            // The Inbox region also holds address, country, airport, family, next-of-kin, payslip,
            // fund, bank, social security and tax pairs; the label does not limit what it
            // contains.
            base
               .CreateMap<APIService.Contracts.InboxMessageContract, Entities.InboxMessageEntity>();

            base
               .CreateMap<Entities.InboxMessageEntity, APIService.Contracts.InboxMessageContract>();

            // Marking request and marking result are registered as two separate pairs.
            base
               .CreateMap<APIService.Contracts.InboxMessageMarkingContract, Entities.InboxMessageMarkingEntity>();

            base
               .CreateMap<Entities.InboxMessageMarkingEntity, APIService.Contracts.InboxMessageMarkingContract>();

            base
               .CreateMap<APIService.Contracts.InboxMessageMarkingResultContract, Entities.InboxMessageMarkingResultEntity>();

            base
               .CreateMap<Entities.InboxMessageMarkingResultEntity, APIService.Contracts.InboxMessageMarkingResultContract>();

            // Address information comes in plain, edit and edit-result shapes, each with maps in
            // both directions.
            base
               .CreateMap<APIService.Contracts.SeafarerProfile.AddressInformationContract, Entities.SeafarerProfile.AddressInformationEntity>();

            base
               .CreateMap<Entities.SeafarerProfile.AddressInformationEntity, APIService.Contracts.SeafarerProfile.AddressInformationContract>();

            base
               .CreateMap<APIService.Contracts.SeafarerProfile.EditAddressInformationContract, Entities.SeafarerProfile.EditAddressInformationEntity>();

            base
               .CreateMap<Entities.SeafarerProfile.EditAddressInformationEntity, APIService.Contracts.SeafarerProfile.EditAddressInformationContract>();

            // Here the Result suffix comes after Contract and Entity in the type names; AutoMapper
            // matches the types exactly as written.
            base
               .CreateMap<APIService.Contracts.SeafarerProfile.EditAddressInformationContractResult, Entities.SeafarerProfile.EditAddressInformationEntityResult>();

            base
               .CreateMap<Entities.SeafarerProfile.EditAddressInformationEntityResult, APIService.Contracts.SeafarerProfile.EditAddressInformationContractResult>();

            // Profile picture pair; members are copied by name, with no special handling for
            // picture data.
            base
               .CreateMap<APIService.Contracts.SeafarerProfile.SeafarerProfilePicContract, Entities.SeafarerProfile.SeafarerProfilePicEntity>();

            base
               .CreateMap<Entities.SeafarerProfile.SeafarerProfilePicEntity, APIService.Contracts.SeafarerProfile.SeafarerProfilePicContract>();

            // Country pair. By default, null collections on a source map to empty collections on
            // the destination, so a list property of countries comes out empty rather than null.
            base
               .CreateMap<APIService.Contracts.SeafarerProfile.CountryContract, Entities.SeafarerProfile.CountryEntity>();

            base
               .CreateMap<Entities.SeafarerProfile.CountryEntity, APIService.Contracts.SeafarerProfile.CountryContract>();

            // Airport result and single airport are separate pairs. A result holding airport items
            // would map them element by element through the pair below.
            base
               .CreateMap<APIService.Contracts.SeafarerProfile.AirportContractResult, Entities.SeafarerProfile.AirportEntityResult>();

            base
               .CreateMap<Entities.SeafarerProfile.AirportEntityResult, APIService.Contracts.SeafarerProfile.AirportContractResult>();

            base
               .CreateMap<APIService.Contracts.SeafarerProfile.AirportContract, Entities.SeafarerProfile.AirportEntity>();

            base
               .CreateMap<Entities.SeafarerProfile.AirportEntity, APIService.Contracts.SeafarerProfile.AirportContract>();

            // Family relationship contract is mapped to its entity here.
            base
               .CreateMap<APIService.Contracts.SeafarerProfile.FamilyRelationshipContract, Entities.SeafarerProfile.FamilyRelationshipEntity>();

            base
               .CreateMap<Entities.SeafarerProfile.FamilyRelationshipEntity, Entities.SeafarerProfile.FamilyRelationshipEntity>();

            // Next-of-kin single item and root wrapper each have both directions registered.
            base
               .CreateMap<APIService.Contracts.SeafarerProfile.NextOfKinContract, Entities.SeafarerProfile.NextOfKinEntity>();

            base
               .CreateMap<Entities.SeafarerProfile.NextOfKinEntity, APIService.Contracts.SeafarerProfile.NextOfKinContract>();

            base
               .CreateMap<APIService.Contracts.SeafarerProfile.NextOfKinRootContract, Entities.SeafarerProfile.NextOfKinRootEntity>();

            base
               .CreateMap<Entities.SeafarerProfile.NextOfKinRootEntity, APIService.Contracts.SeafarerProfile.NextOfKinRootContract>();
            // The payslip contracts PayslipYear and PayslipMonth carry no Contract suffix, yet map
            // to their Entity counterparts like any other pair.
            base
               .CreateMap<APIService.Contracts.PayslipYear, Entities.PayslipYearEntity>();

            base
               .CreateMap<Entities.PayslipYearEntity, APIService.Contracts.PayslipYear>();

            base
               .CreateMap<APIService.Contracts.PayslipMonth, Entities.PayslipMonthEntity>();

            base
               .CreateMap<Entities.PayslipMonthEntity, APIService.Contracts.PayslipMonth>();

            // Payslip list and availability check pairs follow.
            base
               .CreateMap<APIService.Contracts.PayslipsContract, Entities.PayslipsEntity>();

            base
               .CreateMap<Entities.PayslipsEntity, APIService.Contracts.PayslipsContract>();

            base
               .CreateMap<APIService.Contracts.PayslipCheckContract, Entities.PayslipCheckEntity>();

            base
               .CreateMap<Entities.PayslipCheckEntity, APIService.Contracts.PayslipCheckContract>();

            // Pension fund types live in ProvidentFund namespaces on both sides and are written
            // out in full.
            base
               .CreateMap<APIService.Contracts.ProvidentFund.PensionFundContract, Entities.ProvidentFund.PensionFundEntity>();

            base
               .CreateMap<Entities.ProvidentFund.PensionFundEntity, APIService.Contracts.ProvidentFund.PensionFundContract>();

            // Statement pairs: SOAContract with SOAEntity, and the per-year SOAYearContract with
            // SOAYearEntity below.
            base
               .CreateMap<APIService.Contracts.ProvidentFund.SOAContract, Entities.ProvidentFund.SOAEntity>();

            base
               .CreateMap<Entities.ProvidentFund.SOAEntity, APIService.Contracts.ProvidentFund.SOAContract>();

            base
               .CreateMap<APIService.Contracts.ProvidentFund.SOAYearContract, Entities.ProvidentFund.SOAYearEntity>();

            base
               .CreateMap<Entities.ProvidentFund.SOAYearEntity, APIService.Contracts.ProvidentFund.SOAYearContract>();

            // Document availability check for the fund area, kept separate from the document and
            // tax availability types elsewhere.
            base
               .CreateMap<APIService.Contracts.ProvidentFund.CheckDocumentAvailabilityContract, Entities.ProvidentFund.CheckDocumentAvailabilityEntity>();

            base
               .CreateMap<Entities.ProvidentFund.CheckDocumentAvailabilityEntity, APIService.Contracts.ProvidentFund.CheckDocumentAvailabilityContract>();

            // Bank account detail and its edit variant each get both directions.
            base
               .CreateMap<APIService.Contracts.BankAccountDetailContract, Entities.BankAccountDetailEntity>();

            base
               .CreateMap<Entities.BankAccountDetailEntity, APIService.Contracts.BankAccountDetailContract>();

            base
               .CreateMap<APIService.Contracts.EditBankAccountDetailContract, Entities.EditBankAccountDetailEntity>();

            base
               .CreateMap<Entities.EditBankAccountDetailEntity, APIService.Contracts.EditBankAccountDetailContract>();

            // The two sides use differently spelled namespaces, SocialSecurityPayments for
            // contracts and SocialSecurityPayment for entities, so each name must keep its own
            // spelling.
            base
               .CreateMap<APIService.Contracts.SocialSecurityPayments.SocialSecurityPaymentContract, Entities.SocialSecurityPayment.SocialSecurityPaymentEntity>();

            base
               .CreateMap<Entities.SocialSecurityPayment.SocialSecurityPaymentEntity, APIService.Contracts.SocialSecurityPayments.SocialSecurityPaymentContract>();

            // SSPayment, availability check and has-payments pairs follow the same two-direction
            // pattern.
            base
               .CreateMap<APIService.Contracts.SocialSecurityPayments.SSPaymentContract, Entities.SocialSecurityPayment.SSPaymentEntity>();

            base
               .CreateMap<Entities.SocialSecurityPayment.SSPaymentEntity, APIService.Contracts.SocialSecurityPayments.SSPaymentContract>();

            base
               .CreateMap<APIService.Contracts.SocialSecurityPayments.CheckSSPAvailabilityContract, Entities.SocialSecurityPayment.CheckSSPAvailabilityEntity>();

            base
               .CreateMap<Entities.SocialSecurityPayment.CheckSSPAvailabilityEntity, APIService.Contracts.SocialSecurityPayments.CheckSSPAvailabilityContract>();

            base
               .CreateMap<APIService.Contracts.SocialSecurityPayments.HasSSPaymentsContract, Entities.SocialSecurityPayment.HasSSPaymentsEntity>();

            base
               .CreateMap<Entities.SocialSecurityPayment.HasSSPaymentsEntity, APIService.Contracts.SocialSecurityPayments.HasSSPaymentsContract>();

            // Tax report, single tax and tax availability types, each mapped in both directions.
            base
               .CreateMap<APIService.Contracts.TaxReport.TaxReportContract, Entities.TaxReport.TaxReportEntity>();

            base
               .CreateMap<Entities.TaxReport.TaxReportEntity, APIService.Contracts.TaxReport.TaxReportContract>();

            base
               .CreateMap<APIService.Contracts.TaxReport.TaxContract, Entities.TaxReport.TaxEntity>();

            base
               .CreateMap<Entities.TaxReport.TaxEntity, APIService.Contracts.TaxReport.TaxContract>();

            base
               .CreateMap<APIService.Contracts.TaxReport.CheckTaxReportAvailabilityContract, Entities.TaxReport.CheckTaxReportAvailabilityEntity>();

            base
               .CreateMap<Entities.TaxReport.CheckTaxReportAvailabilityEntity, APIService.Contracts.TaxReport.CheckTaxReportAvailabilityContract>();

            // Contract names put the action after NextOfKin, while entity names put it first
            // (NextOfKinDeleteContract to DeleteNextOfKinEntity). These short names resolve
            // through the imported NextOfKin namespaces.
            base
              .CreateMap<NextOfKinDeleteContract, DeleteNextOfKinEntity>();

            base
              .CreateMap<DeleteNextOfKinEntity, NextOfKinDeleteContract>();

            // Edit and add pairs follow the same naming swap as delete.
            base
              .CreateMap<NextOfKinEditContract, EditNextOfKinEntity>();

            base
              .CreateMap<EditNextOfKinEntity, NextOfKinEditContract>();

            base
              .CreateMap<NextOfKinAddContract, AddNextOfKinEntity>();

            base
              .CreateMap<AddNextOfKinEntity, NextOfKinAddContract>();

            // Sorting pair; these are the last next-of-kin maps before the region closes.
            base
               .CreateMap<NextOfKinSortingContract, NextOfKinSortingEntity>();

            base
              .CreateMap<NextOfKinSortingEntity, NextOfKinSortingContract>();
            #endregion

             #region Next of kin
            // Only the contract-to-entity direction is registered for next-of-kin details.
            base
               .CreateMap<APIService.Contracts.SeafarerProfile.NextOfKinDetailsContract, Entities.SeafarerProfile.NextOfKinDetailsEntity>();

            #endregion

            #region Document
            // Document types are named by their short names through the imported namespaces.
            base
               .CreateMap<SeafarerDocumentContract, SeafarerDocumentEntity>();

            base
              .CreateMap<SeafarerDocumentEntity, SeafarerDocumentContract>();

            // Status and availability pairs for seafarer documents, each in both directions.
            base
               .CreateMap<SeafarerDocumentStatusContract, SeafarerDocumentStatusEntity>();

            base
              .CreateMap<SeafarerDocumentStatusEntity, SeafarerDocumentStatusContract>();

            base
                .CreateMap<SeafarerDocumentAvailabilityContract, SeafarerDocumentAvailabilityEntity>();

            base
                .CreateMap<SeafarerDocumentAvailabilityEntity, SeafarerDocumentAvailabilityContract>();

            // This pair is written entity-first; the order within a pair makes no difference to
            // the configuration.
            base
                .CreateMap<SeafarerDocumentByStatusEntity, SeafarerDocumentByStatusContract>();

            base
                .CreateMap<SeafarerDocumentByStatusContract, SeafarerDocumentByStatusEntity>();
            // The singular ByStatus and plural ByStatuses types are distinct, so each needs its
            // own two maps.
            base
                .CreateMap<SeafarerDocumentByStatusesEntity, SeafarerDocumentByStatusesContract>();

            base
                .CreateMap<SeafarerDocumentByStatusesContract, SeafarerDocumentByStatusesEntity>();
            #endregion
            #region User

            // User pairs. If UsersContract holds UserContract items, the single-user map above
            // handles each item.
            base
                .CreateMap<UserEntity, UserContract>();

            base
               .CreateMap<UserContract, UserEntity>();

            base
               .CreateMap<UsersEntity, UsersContract>();

            base
               .CreateMap<UsersContract, UsersEntity>();

            #endregion

            // Conversation pairs sit outside any region. Add request and add result each have both
            // directions.
            base
                .CreateMap<AddConversationContract, AddConversationEntity>();

            base
               .CreateMap<AddConversationEntity, AddConversationContract>();

            base
                .CreateMap<AddConversationResultContract, AddConversationResultEntity>();

            base
               .CreateMap<AddConversationResultEntity, AddConversationResultContract>();

            // Conversation and its plural wrapper are separate pairs, which allows nested items to
            // be mapped element by element.
            base
               .CreateMap<ConversationContract, ConversationEntity>();

            base
               .CreateMap<ConversationEntity, ConversationContract>();

            base
              .CreateMap<ConversationsContract, ConversationsEntity>();

            base
             .CreateMap<ConversationsEntity, ConversationsContract>();

            // Message and message-list pairs follow the same pattern as conversations.
            base
                .CreateMap<ConversationMessageContract, ConversationMessageEntity>();

            base
               .CreateMap<ConversationMessageEntity, ConversationMessageContract>();

            base
               .CreateMap<ConversationMessagesContract, ConversationMessagesEntity>();

            base
              .CreateMap<ConversationMessagesEntity, ConversationMessagesContract>();

            // Reply request and reply result pairs.
            base
               .CreateMap<ReplyMessageContract, ReplyMessageEntity>();

            base
              .CreateMap<ReplyMessageEntity, ReplyMessageContract>();

            base
               .CreateMap<ReplyMessageResultContract, ReplyMessageResultEntity>();

            base
              .CreateMap<ReplyMessageResultEntity, ReplyMessageResultContract>();

            // Last-read update request and result pairs, which close the conversation group.
            base
               .CreateMap<UpdateLastReadMessageContract, UpdateLastReadMessageEntity>();

            base
              .CreateMap<UpdateLastReadMessageEntity, UpdateLastReadMessageContract>();

            base
               .CreateMap<UpdateLastReadMessageResultContract, UpdateLastReadMessageResultEntity>();

            base
              .CreateMap<UpdateLastReadMessageResultEntity, UpdateLastReadMessageResultContract>();

            // Announcements
            base
                .CreateMap<AnnouncementsContract, AnnouncementsEntity>();

            // Reverse direction for the announcements list; the single announcement pair follows.
            base
             .CreateMap<AnnouncementsEntity, AnnouncementsContract>();

            base
               .CreateMap<AnnouncementContract, AnnouncementEntity>(); 

            base
             .CreateMap<AnnouncementEntity, AnnouncementContract>();

            // Feedback
            base
              .CreateMap<FeedbackUsersContract, FeedbackUsersEntity>();

            // Reverse direction for the feedback users list; the single feedback user pair
            // follows.
            base
             .CreateMap<FeedbackUsersEntity, FeedbackUsersContract>();

            base
              .CreateMap<FeedbackUserContract, FeedbackUserEntity>();

            base
             .CreateMap<FeedbackUserEntity, FeedbackUserContract>();

            // Calendar entity types come through the imported CalendarAppointment entity
            // namespace, while their contracts are named in full under
            // APIService.Contracts.CalendarAppointment.
            base
             .CreateMap<CalendarCountryEntity, APIService.Contracts.CalendarAppointment.CalendarCountryContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.CalendarCountryContract, CalendarCountryEntity>();

            // ResponseCalendarEntity maps to ResponseContract even though the names differ,
            // because only member names inside the classes matter.
            base
             .CreateMap<ResponseCalendarEntity, APIService.Contracts.CalendarAppointment.ResponseContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.ResponseContract, ResponseCalendarEntity>();

            // ActiveSeafarers and Result have no Entity suffix; they are paired with their
            // contracts only through these registrations.
            base
             .CreateMap<ActiveSeafarers, APIService.Contracts.CalendarAppointment.ActiveSeafarersContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.ActiveSeafarersContract, ActiveSeafarers>();

            base
             .CreateMap<Result, APIService.Contracts.CalendarAppointment.ResultContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.ResultContract, Result>();

            // Calendar transaction and person pairs.
            base
             .CreateMap<CalendarTransactionEntity, APIService.Contracts.CalendarAppointment.CalendarTransactionContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.CalendarTransactionContract, CalendarTransactionEntity>();

            base
               .CreateMap<CalendarPersonEntity, APIService.Contracts.CalendarAppointment.CalendarPersonContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.CalendarPersonContract, CalendarPersonEntity>();

            // Appointment creation pair, with maps in both directions.
            base
             .CreateMap<CalendarAppointmentCreationEntity, APIService.Contracts.CalendarAppointment.CalendarAppointmentCreationContract>();

           base
             .CreateMap<APIService.Contracts.CalendarAppointment.CalendarAppointmentCreationContract, CalendarAppointmentCreationEntity>();

            // Appointment status and appointment user pairs.
            base
              .CreateMap<CalendarAppointmentStatusEntity, APIService.Contracts.CalendarAppointment.CalendarAppointmentStatusContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.CalendarAppointmentStatusContract, CalendarAppointmentStatusEntity>();

            base
              .CreateMap<CalendarAppointmentUserEntity, APIService.Contracts.CalendarAppointment.CalendarAppointmentUserContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.CalendarAppointmentUserContract, CalendarAppointmentUserEntity>();

            // ChangePasswordEntity comes through the imported Authentication entity namespace, and
            // its contract is named in full.
            base
              .CreateMap<APIService.Contracts.Authentication.ChangePasswordContract, ChangePasswordEntity>();

            base
             .CreateMap<ChangePasswordEntity, APIService.Contracts.Authentication.ChangePasswordContract>();

            // Transaction mode pair, followed by reminder, comment, tag and count pairs, all
            // registered in both directions.
            base
              .CreateMap<CalendarAppointmentTransactionModeEntity, APIService.Contracts.CalendarAppointment.CalendarAppointmentTransactionModeContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.CalendarAppointmentTransactionModeContract, CalendarAppointmentTransactionModeEntity>();

            base
                .CreateMap<CalendarAppointmentReminderEntity, APIService.Contracts.CalendarAppointment.CalendarAppointmentReminderContract>();

            base
             .CreateMap<APIService.Contracts.CalendarAppointment.CalendarAppointmentReminderContract, CalendarAppointmentReminderEntity>();

            base
                .CreateMap<CalendarAppointmentCommentEntity, APIService.Contracts.CalendarAppointment.CalendarAppointmentCommentContract>();

            base
            .CreateMap<APIService.Contracts.CalendarAppointment.CalendarAppointmentCommentContract, CalendarAppointmentCommentEntity>();

            base
                .CreateMap<CalendarTagAppointmentEntity, APIService.Contracts.CalendarAppointment.CalendarTagAppointmentContract>();

            base
            .CreateMap<APIService.Contracts.CalendarAppointment.CalendarTagAppointmentContract, CalendarTagAppointmentEntity>();

            // Last pair in the profile. Appointment count values are copied by member name in both
            // directions.
            base
                .CreateMap<AppointmentCountEntity, APIService.Contracts.CalendarAppointment.AppointmentCountContract>();

            base
            .CreateMap<APIService.Contracts.CalendarAppointment.AppointmentCountContract, AppointmentCountEntity>();
        }
    }
}
