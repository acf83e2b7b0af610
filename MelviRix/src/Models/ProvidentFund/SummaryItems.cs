using Prism.Mvvm;

namespace MelviRix.Models.ProvidentFund
{
    /// <summary>
    /// Summary entry pairing a title with a PDF reference.
    /// </summary>
    public class SummaryItems : BindableBase
    {
        /// <summary>
        /// Backing prroperty for Title
        /// </summary>
        public string Title { get; set; }

        public string PDF { get; set; }
    }
}
