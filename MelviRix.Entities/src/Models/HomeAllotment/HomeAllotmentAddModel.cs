namespace MelviRix.Entities.Models.HomeAllotment
{
    /// <summary>
    /// Request body for adding an allottee; the same fields as an update.
    /// </summary>
    public class HomeAllotmentAddModel : HomeAllotmentUpdateModel
    {
    }
}
