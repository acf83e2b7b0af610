/*
 * Declares one string-in, string-out helper for removing special characters.
 */
namespace MelviRix.Common.CommonServices
{
    public interface IStringHelper
    {
        string RemoveSpecialCharacters(string str);
    }
}
