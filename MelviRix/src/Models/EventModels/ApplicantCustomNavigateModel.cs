/*
 * Declares no members beyond those of ApplicantBaseEventModel, giving a distinct payload type with
 * the same fields.
 */
namespace MelviRix.Models.EventModels
{
    public class ApplicantCustomNavigateModel: ApplicantBaseEventModel
    {
     
    }
}
