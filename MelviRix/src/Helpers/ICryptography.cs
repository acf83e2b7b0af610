/*
 * Contract for hashing an input string with SHA-256 and returning the result as a string.
 */
namespace MelviRix.Helpers
{
    public interface ICryptography
    {
        string GenerateSHA256String(string inputString);
    }
}
