namespace MelviRix.Entities.HomeAllotment.ManageHomeAllotment
{
    /// <summary>
    /// Result type with no fields beyond those of BaseEntity.
    /// </summary>
    public class HomeAllotmentUpdateResultEntity : BaseEntity {  }
}
