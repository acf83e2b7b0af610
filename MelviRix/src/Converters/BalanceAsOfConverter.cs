namespace MelviRix.Converters
{
    /// <summary>
    /// Shows a date (as of which a balance or period is given) as 31.12.2019; no date shows nothing.
    /// </summary>
    public class BalanceAsOfConverter : DateTimeToDateConverter { }
}
