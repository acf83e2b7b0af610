/*
 * Wraps the seafarer experience API service so that each call first checks connectivity through
 * IsInternetAvailable, awaits the remote call, maps the returned contract to an entity with the
 * base-class Mapper, then rewrites the entity's StatusCode. Every method except GetSeaServices
 * catches exceptions and reports them as CommonAPIDisable instead of throwing. When offline, most
 * methods report NoConnection, but GetSeaServiceDetail reports BadRequest and GetSeaServices
 * writes a raw 2. The injected API service field and the base-class connectivity and mapper are
 * the only state the methods share.
 */
using System;
using MelviRix.Common.Network;
using MelviRix.Common.Mapper;
using System.Threading.Tasks;
using MelviRix.APIService.SeafarerExperienceService;
using MelviRix.Entities;
using MelviRix.Entities.SeafarerSeaService;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.SeafarerSeaService;
using MelviRix.APIService;

namespace MelviRix.Managers.SeafarerSeaService
{
	public class SeafarerSeaServiceManager : ManagerBase, ISeafarerSeaServiceManager
	{
		/// <summary>
		/// Assigned once in the constructor and used by every method for the remote call.
		/// </summary>
		private ISeafarerExperienceApiService _seafarerExperienceService;

		/// <summary>
		/// Connectivity and mapper go to ManagerBase, which supplies the IsInternetAvailable check
		/// and the Mapper used after each call.
		/// </summary>
		public SeafarerSeaServiceManager(ISeafarerExperienceApiService seafarerExperienceService,
		                                   INetworkConnectivity networkConnectivity,
		                                   IServiceEntityMapper mapper)
			: base(networkConnectivity, mapper)
		{
			_seafarerExperienceService = seafarerExperienceService;
		}

        /// <summary>
        /// Returns the detail of one sea service for the given user and ServiceID. The outcome is
        /// encoded in StatusCode: OK, Pending, Logout, MappingError, BadRequest when offline or
        /// CommonAPIDisable when the call or the mapping throws.
        /// </summary>
        public async Task<SeaServiceDetailEntity> GetSeaServiceDetail(string Username, int ServiceID)
		{
			// Created up front so the offline branch and the catch block always have an object to
			// put a status on.
			SeaServiceDetailEntity SeaServiceDetailEntity = new SeaServiceDetailEntity();
			SeaServiceDetailContract seaServiceDetailContract = new SeaServiceDetailContract();

			try
			{
				if (IsInternetAvailable())
				{
					seaServiceDetailContract = await _seafarerExperienceService.GetSeaServiceDetail(Username, ServiceID);
					SeaServiceDetailEntity = Mapper.Map<SeaServiceDetailEntity>(seaServiceDetailContract);
					if (SeaServiceDetailEntity == null)
					{
						SeaServiceDetailEntity = new SeaServiceDetailEntity();
						SeaServiceDetailEntity.StatusCode = (int)Constants.RequestStatus.MappingError;
					}
					else if (SeaServiceDetailEntity.StatusCode == (int)Constants.RequestStatus.Logout)
					{
						// On Logout the mapped data is discarded, and the caller receives an empty
						// entity carrying only the Logout status.
						SeaServiceDetailEntity = new SeaServiceDetailEntity();
						SeaServiceDetailEntity.StatusCode = (int)Constants.RequestStatus.Logout;
					}
					else
					{
						// Pending from the server is passed through unchanged. Any other code,
						// including an error code, is overwritten with OK, so only null and Logout
						// results are reported as failures here.
						if (SeaServiceDetailEntity != null && SeaServiceDetailEntity.StatusCode != (int)Constants.RequestStatus.Pending)
						{
							SeaServiceDetailEntity.StatusCode = (int)Constants.RequestStatus.OK;
						}
					}
				}
				else
					SeaServiceDetailEntity.StatusCode = (int)Constants.RequestStatus.BadRequest;
			}
			catch (Exception)
			{
				// If the API call or the mapping throws, the entity is still the object created at
				// the start, so the caller gets an empty entity with CommonAPIDisable.
				SeaServiceDetailEntity.StatusCode = (int)Constants.RequestStatus.CommonAPIDisable;
			}
			return SeaServiceDetailEntity;
		}

        public async Task<SeaServicesRootEntity> GetSeaServices(string Username, string ServiceType,int RowId, int RecordCount)
		{
			// Unlike the other methods there is no try/catch here, so exceptions from the API call
			// or the mapper reach the caller.
			SeaServicesRootEntity seaServices = new SeaServicesRootEntity();
			SeaServicesRootContract seaServicesRootContract = new SeaServicesRootContract();

			if (IsInternetAvailable())
			{
				seaServicesRootContract = await _seafarerExperienceService.GetSeaServices(Username, ServiceType, RowId, RecordCount);
				seaServices = Mapper.Map<SeaServicesRootEntity>(seaServicesRootContract);
			}
			else
			{
				// The offline status is the literal 2 rather than a named RequestStatus value.
				seaServices.StatusCode = 2;
			}

			// A null mapping result becomes an empty entity whose StatusCode keeps its default
			// value and is not set to any error code.
			if (seaServices == null)
			{
				seaServices = new SeaServicesRootEntity();
			}
			return seaServices;
		}

        public async Task<SeaServiceStatusesEntity> GetServicesCount()
		{
			SeaServiceStatusesEntity seaServiceCounts = new SeaServiceStatusesEntity();
			SeaServiceStatusesContract seaServicesCountContract = new SeaServiceStatusesContract();

			try
			{
				if (IsInternetAvailable())
				{
					seaServicesCountContract = await _seafarerExperienceService.GetServicesCount();
					seaServiceCounts = Mapper.Map<SeaServiceStatusesEntity>(seaServicesCountContract);

					// The comparison is exact and case-sensitive. Any other Message leaves the
					// StatusCode produced by the mapper in place.
					if (seaServiceCounts.Message == "OK")
					{
						seaServiceCounts.StatusCode = (int)Constants.RequestStatus.OK;
					}
				}
				else
				{
					seaServiceCounts.StatusCode = (int)Constants.RequestStatus.NoConnection;
				}
			}
			catch (Exception)
			{
				seaServiceCounts.StatusCode = (int)Constants.RequestStatus.CommonAPIDisable;
			}
			return seaServiceCounts;
		}

        public async Task<NewPaySlipNotifEntity> GetPayrollCount()
		{
			NewPaySlipNotifEntity newPaySlipNotifEntity = new NewPaySlipNotifEntity();
			NewPaySlipNotifContract newPaySlipNotif = new NewPaySlipNotifContract();

			try
			{
				if (IsInternetAvailable())
				{
					// No status post-processing follows, so the mapped StatusCode is returned
					// exactly as the mapper produced it.
					newPaySlipNotif = await _seafarerExperienceService.GetPayrollCount();
					newPaySlipNotifEntity = Mapper.Map<NewPaySlipNotifEntity>(newPaySlipNotif);
				}
				else
				{
					newPaySlipNotifEntity.StatusCode = (int)Constants.RequestStatus.NoConnection;
				}
			}
			catch (Exception)
			{
				newPaySlipNotifEntity.StatusCode = (int)Constants.RequestStatus.CommonAPIDisable;
			}
			return newPaySlipNotifEntity;
		}

        public async Task<NewDocumentsCountEntity> GetNewDocumentsCount()
		{
			// The status for this result lives on response[0], not on the root. The list is seeded
			// with one element so the offline and catch paths can write to index 0 without a null
			// or range failure.
			NewDocumentsCountEntity newDocCount = new NewDocumentsCountEntity { response = new System.Collections.Generic.List<Response> { new Response() } };
			NewDocumentsCountContract newDocumentsCountContract = new NewDocumentsCountContract();
			try
			{
				if (IsInternetAvailable())
				{
					newDocumentsCountContract = await _seafarerExperienceService.GetNewDocumentsCount();
					// On success the mapped entity replaces the seeded one, so its response list
					// is whatever the mapper produced.
					newDocCount = Mapper.Map<NewDocumentsCountEntity>(newDocumentsCountContract);
				}
				else
				{
					newDocCount.response[0].StatusCode = (int)Constants.RequestStatus.NoConnection;
				}
			}
			catch (Exception)
			{
				newDocCount.response[0].StatusCode = (int)Constants.RequestStatus.CommonAPIDisable;
			}

			return newDocCount;
		}

        public async Task<PlannedServiceCountEntity> GetPlannedServicesCountPerUser()
		{
			PlannedServiceCountEntity plannedSevices = new PlannedServiceCountEntity();
            PlannedServiceCountContract plannedServicesInApp = new PlannedServiceCountContract();
			try
			{
				if (IsInternetAvailable())
				{
					plannedServicesInApp = await _seafarerExperienceService.GetPlannedServicesCountPerUser();
					plannedSevices = Mapper.Map<PlannedServiceCountEntity>(plannedServicesInApp);

					// The null check keeps the Message read from failing when the mapped entity
					// has no response object. OK is set only when the response Message is exactly
					// "OK".
					if (plannedSevices.response != null && plannedSevices.response.Message == "OK")
					{
						plannedSevices.StatusCode = (int)Constants.RequestStatus.OK;
					}
				}
				else
				{
					plannedSevices.StatusCode = (int)Constants.RequestStatus.NoConnection;
				}
			}
			catch (Exception)
			{
				plannedSevices.StatusCode = (int)Constants.RequestStatus.CommonAPIDisable;
			}

			return plannedSevices;
		}

        public async Task<PlannedCourseCountEntity> GetPlannedCourseCountPerUser()
		{
			PlannedCourseCountEntity plannedCourses = new PlannedCourseCountEntity();
            PlannedCourseCountContract plannedCoursessInApp = new PlannedCourseCountContract();
			try
			{
                if (IsInternetAvailable())
                {
                    plannedCoursessInApp = await _seafarerExperienceService.GetPlannedCourseCountPerUser();
                    plannedCourses = Mapper.Map<PlannedCourseCountEntity>(plannedCoursessInApp);

                    // This follows the same rule as the planned-service count: OK only when a
                    // response exists and its Message is exactly "OK", otherwise the mapped
                    // StatusCode stands.
                    if (plannedCourses.response != null && plannedCourses.response.Message == "OK")
                    {
                        plannedCourses.StatusCode = (int)Constants.RequestStatus.OK;
                    }
                }
                else
                {
                    plannedCourses.StatusCode = (int)Constants.RequestStatus.NoConnection;
                }
			}
			catch (Exception)
			{
				plannedCourses.StatusCode = (int)Constants.RequestStatus.CommonAPIDisable;
			}

			return plannedCourses;
		}

        public async Task<TagCourseSeenEntity> TagCourseAsSeen(string courseID)
		{
			TagCourseSeenEntity tagCourseSeenEntity = new TagCourseSeenEntity();
            TagCourseContract tagCourseContract = new TagCourseContract();
			try
			{
                if (IsInternetAvailable())
                {
                    tagCourseContract = await _seafarerExperienceService.TagCourseAsSeen(courseID);
                    tagCourseSeenEntity = Mapper.Map<TagCourseSeenEntity>(tagCourseContract);
                    // A mapped StatusCode of 0 counts as success. For example, 0 becomes OK, while
                    // any non-zero value such as 5 is collapsed to BadRequest.
                    if (tagCourseSeenEntity.StatusCode == 0)
                    {
                        tagCourseSeenEntity.StatusCode = (int)Constants.RequestStatus.OK;
                    }
                    else
                    {
                        tagCourseSeenEntity.StatusCode = (int)Constants.RequestStatus.BadRequest;
                    }
                }
                else
                {
                    tagCourseSeenEntity.StatusCode = (int)Constants.RequestStatus.NoConnection;
                }
			}
			catch (Exception)
			{
				tagCourseSeenEntity.StatusCode = (int)Constants.RequestStatus.CommonAPIDisable;
			}

			return tagCourseSeenEntity;
		}

        /// <summary>
        /// The parameter is named courseID but is passed unchanged to the service-tagging call.
        /// </summary>
        public async Task<TagServiceEntity> TagServiceAsSeen(string courseID)
		{
            TagServiceEntity tagServiceEntity = new TagServiceEntity();
            TagServiceContract tagServiceContract = new TagServiceContract();
			try
			{
                if (IsInternetAvailable())
                {
                    tagServiceContract = await _seafarerExperienceService.TagServiceAsSeen(courseID);
                    tagServiceEntity = Mapper.Map<TagServiceEntity>(tagServiceContract);
                    // This applies the same mapping as TagCourseAsSeen: a StatusCode of 0 becomes
                    // OK and any other value becomes BadRequest.
                    if (tagServiceEntity.StatusCode == 0)
                    {
                        tagServiceEntity.StatusCode = (int)Constants.RequestStatus.OK;
                    }
                    else
                    {
                        tagServiceEntity.StatusCode = (int)Constants.RequestStatus.BadRequest;
                    }
                }
                else
                {
                    tagServiceEntity.StatusCode = (int)Constants.RequestStatus.NoConnection;
                }
			}
			catch (Exception)
			{
				// The status is written to whichever entity the variable holds when the exception
				// is thrown: the initial empty one, or the mapped one if mapping already finished.
				tagServiceEntity.StatusCode = (int)Constants.RequestStatus.CommonAPIDisable;
			}
			return tagServiceEntity;
		}
	}
}
