namespace MelviRix.ViewModels.SeaService.ApplicantSeaServicesViewModels.ApplicantOnShoreExperienceViewModels
{
    /// <summary>
    /// The on-shore experience results' StatusCode values the adding page tells apart: 0 success,
    /// 2 offline or refused, -1 an empty reply, 4 no record, 401 session expired.
    /// </summary>
    public static class HttpStatusCode
    {
        public const int OK = 0;
        public const int BadRequest = 2;
        public const int NoContent = -1;
        public const int NotFound = 4;
        public const int Unauthorized = 401;
    }
}
