namespace MelviRix.Helpers
{
    public interface ICrossMultilingualService
    {
        /// <summary>
        /// Applies a language (its English name, e.g. "English") for this session.
        /// </summary>
        void SetCurrentLanguage(string language);
    }
}
