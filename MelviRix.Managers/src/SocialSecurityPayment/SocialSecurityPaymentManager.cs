/*
 * Wraps a remote social-security payment service behind a connectivity check, converting the
 * service's contracts into entities through the mapper inherited from ManagerBase. Each async
 * method first calls IsInternetAvailable; when that is false the service is not called and the
 * caller gets a fresh entity whose status is GpsServerError. The payment-list method also rewrites
 * the status after mapping: a null result or an empty list becomes DataNotFound, Unauthorized is
 * kept, and anything else becomes Success. The PDF method forwards straight to the service with no
 * connectivity check.
 */
using System;
using MelviRix.APIService.SocialSecurityPaymentService;
using MelviRix.Entities.SocialSecurityPayment;
using MelviRix.Common.Network;
using MelviRix.Common.Mapper;
using System.Threading.Tasks;
using MelviRix.APIService.Contracts.SocialSecurityPayments;

namespace MelviRix.Managers.SocialSecurityPayment
{
    public class SocialSecurityPaymentManager : ManagerBase, ISocialSecurityPaymentManager
    {
        /// <summary>
        /// Set once by the constructor; every remote call in this manager goes through this
        /// service.
        /// </summary>
        ISocialSecurityPaymentService _socialSecurityPaymentService;

        public SocialSecurityPaymentManager(INetworkConnectivity networkConnectivity, ISocialSecurityPaymentService socialSecurityPaymentService, IServiceEntityMapper mapper) : base(networkConnectivity, mapper)
        {
            _socialSecurityPaymentService = socialSecurityPaymentService;
        }

        public async Task<CheckSSPAvailabilityEntity> CheckSSPAvailability(string url)
        {
            var result = new CheckSSPAvailabilityEntity();
            var contract = new CheckSSPAvailabilityContract();

            if (IsInternetAvailable())
            {
                contract = await _socialSecurityPaymentService.CheckSSPAvailability(url);
                result = Mapper.Map<CheckSSPAvailabilityEntity>(contract);
            }
            else
            {
                // Offline path: the returned entity has default values apart from this status, so
                // callers can tell a missing connection apart from a mapped service reply.
                result.StatusCode = (int)StatusCode.GpsServerError;
            }            
            return result;
        }

        public async Task<HasSSPaymentsEntity> GetHasSSPayment(string userID)
        {
            var result = new HasSSPaymentsEntity();
            var contract = new HasSSPaymentsContract();

            if (IsInternetAvailable())
            {
                contract = await _socialSecurityPaymentService.GetHasSSPayment(userID);
                result = Mapper.Map<HasSSPaymentsEntity>(contract);                
            }
            else
            {
                // Same offline handling as the availability check: no service call is made.
                result.StatusCode = (int)StatusCode.GpsServerError;
            }
            return result;
        }

        public async Task<SocialSecurityPaymentEntity> GetSSPaymentList(string userID)
        {
            var result = new SocialSecurityPaymentEntity();
            var contract = new SocialSecurityPaymentContract();
            if (IsInternetAvailable())
            {
                contract = await _socialSecurityPaymentService.GetSSPaymentList(userID);
                result = Mapper.Map<SocialSecurityPaymentEntity>(contract);
                // A null mapping result is replaced with an empty entity flagged DataNotFound, so
                // this method never returns null.
                if (result == null)
                {
                    result = new SocialSecurityPaymentEntity();
                    result.StatusCode = (int)StatusCode.DataNotFound;
                }
                else if (result.StatusCode == (int)StatusCode.Unauthorized)
                {
                    result.StatusCode = (int)StatusCode.Unauthorized;
                }
                else if (result.SSPayments.Count.Equals(0))
                {
                    result.StatusCode = (int)StatusCode.DataNotFound;
                }
                else
                {
                    // Any other reply with at least one payment gets Success, replacing whatever
                    // status the mapping produced.
                    result.StatusCode = (int)StatusCode.Success;
                }
            }
            else
            {
                result.StatusCode = (int)StatusCode.GpsServerError;
            }
            return result;
        }

        /// <summary>
        /// Synchronous pass-through: there is no connectivity check and no mapping, and isWithToken
        /// is forwarded unchanged (false by default).
        /// </summary>
        public string GetSSPPDF(string userID, string seafarerDocument, bool isWithToken = false)
        {
            return _socialSecurityPaymentService.GetSSPPDF(userID, seafarerDocument, isWithToken);
        }
    }
}
