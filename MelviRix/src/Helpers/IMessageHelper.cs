namespace MelviRix.Helpers
{
    /// <summary>
    /// Gives the application's sentences in the language chosen in the settings.
    /// </summary>
    public interface IMessageHelper
    {
        string GetMessage(string key);
    }
}
