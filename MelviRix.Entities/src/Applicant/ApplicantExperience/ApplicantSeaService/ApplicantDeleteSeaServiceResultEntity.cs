/*
 * Empty result type adding no members to those inherited from BaseEntity.
 */
namespace MelviRix.Entities.Applicant.ApplicantExperience.ApplicantSeaService
{
    public class ApplicantDeleteSeaServiceResultEntity : BaseEntity
    {
        #region Properties

        #endregion
    }
}
