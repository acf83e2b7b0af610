/*
 * Names for sea-service and on-shore experience data: ranks, vessel types, flags and engines, each
 * with list and selected forms. The first four values are bare words, while the rest carry the
 * ApplicantSeaService or ApplicantOnShore prefix in their text.
 */
using System;

namespace MelviRix.Common.Common.ParameterConstants.Navigation.Applicant.ApplicantExperience
{
    public class ApplicantSeaServiceParameterConstants
    {
        /// <summary>
        /// Ranks, Flags, VesselType and EngineType carry no prefix, so they are separate texts from
        /// the prefixed ApplicantSeaServiceRanks and related entries below.
        /// </summary>
        public const string Ranks = "Ranks";
        public const string VesselType = "VesselType";
        public const string Flags = "Flags";
        public const string EngineType = "EngineType";
        public const string ApplicantSeaServiceItemToDetail = "ApplicantSeaServiceItemToDetail";
        public const string ApplicantSeaServiceVesselTypeList = "ApplicantSeaServiceVesselTypeList";
        public const string ApplicantSeaServiceSelectedVesselTypeList = "ApplicantSeaServiceSelectedVesselTypeList";
        public const string ApplicantSeaServiceRankSelected = "ApplicantSeaServiceRankSelected";
        public const string ApplicantSeaServiceFlagSelected = "ApplicantSeaServiceFlagSelected";
        public const string ApplicantSeaServiceRanks = "ApplicantSeaServiceRanks";
        public const string ApplicantSeaServiceFlags = "ApplicantSeaServiceFlags";
        public const string ApplicantSeaServiceVesselEngines = "ApplicantSeaServiceVesselEngines";
        public const string ApplicantSeaServiceVesselEngineSelected = "ApplicantSeaServiceVesselEngineSelected";
        public const string ApplicantOnShoreItemToDetail = "ApplicantOnShoreItemToDetail";
    }
}
