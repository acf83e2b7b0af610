namespace MelviRix.ViewModels.Payroll.HomeAllotment
{
    /// <summary>
    /// The view model of the allottee detail page, as HomeAllotmentDetailedView reads it from its
    /// binding context.
    /// </summary>
    public interface IHomeAllotmentDetailedViewModel
    {
    }
}
