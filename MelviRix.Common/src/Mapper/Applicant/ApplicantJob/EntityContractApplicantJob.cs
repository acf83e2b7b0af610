/*
 * An AutoMapper profile that registers two-way entity and contract maps for applicant jobs. It
 * covers job boards (general, recommended and application), job details and the base job type,
 * applied-job summaries and results, withdrawal results, and required and submitted job documents.
 * Every pair appears in both directions, and any nested member type needs its own pair here for
 * AutoMapper to copy it.
 */
using AutoMapper;
using MelviRix.APIService.Contracts.Applicant.ApplicantJob;
using MelviRix.Entities.Applicant.ApplicantJob;

namespace MelviRix.Common.Mapper.Applicant.ApplicantJob
{
    public class EntityContractApplicantJob : Profile
    {
        public EntityContractApplicantJob()
        {
            CreateMap<JobListBoardEntity, JobListBoardContract>();
            CreateMap<JobListBoardContract, JobListBoardEntity>();

            CreateMap<RecommendedJobListBoardEntity, RecommendedJobListBoardContract>();
            CreateMap<RecommendedJobListBoardContract, RecommendedJobListBoardEntity>();
           
            CreateMap<ApplicationJobListBoardEntity, ApplicationJobListBoardContract>();
            CreateMap<ApplicationJobListBoardContract, ApplicationJobListBoardEntity>();

            // The detail and base job types are mapped separately, so each converts on its own and
            // as a nested member.
            CreateMap<JobDetailEntity, JobDetailContract>();
            CreateMap<JobDetailContract, JobDetailEntity>();

            CreateMap<JobBaseEntity, JobBaseContract>();
            CreateMap<JobBaseContract, JobBaseEntity>();

            CreateMap<AppliedJobsSummaryEntity, AppliedJobsSummaryContract>();
            CreateMap<AppliedJobsSummaryContract, AppliedJobsSummaryEntity>();

            CreateMap<JobSummaryEntity, JobSummaryContract>();
            CreateMap<JobSummaryContract, JobSummaryEntity>();

            // Results of applying for a job and of withdrawing an application are separate types
            // with separate maps.
            CreateMap<AppliedJobResultEntity, AppliedJobResultContract>();
            CreateMap<AppliedJobResultContract, AppliedJobResultEntity>();

            CreateMap<AppliedJobWithdrawResultEntity, AppliedJobWithdrawResultContract>();
            CreateMap<AppliedJobWithdrawResultContract, AppliedJobWithdrawResultEntity>();

            // Both the plural and the singular required-document types are mapped, so any singular
            // members inside the plural type can be copied too.
            CreateMap<ApplicantRequiredJobDocumentsEntity, ApplicantRequiredJobDocumentsContract>();
            CreateMap<ApplicantRequiredJobDocumentsContract, ApplicantRequiredJobDocumentsEntity>();


            // Here the contract-to-entity direction is listed first; order within a pair does not
            // matter.
            CreateMap<ApplicantRequiredJobDocumentContract, ApplicantRequiredJobDocumentEntity>();
            CreateMap<ApplicantRequiredJobDocumentEntity, ApplicantRequiredJobDocumentContract>();

            CreateMap<ApplicantJobDocumentEntity, ApplicantJobDocumentContract>();
            CreateMap<ApplicantJobDocumentContract, ApplicantJobDocumentEntity>();

            
            // The plural job document type is mapped after its singular type, matching the
            // required-document pairs above.
            CreateMap<ApplicantJobDocumentsEntity, ApplicantJobDocumentsContract>();
            CreateMap<ApplicantJobDocumentsContract, ApplicantJobDocumentsEntity>();
        }


      
    }
}
