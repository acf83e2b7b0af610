/*
 * Holds two fixed strings, each equal to its own field name.
 */
namespace MelviRix.Entities.Constants
{
    public class ParameterConstants
    {
        public const string Seafarer = "Seafarer";

        public const string Applicant = "Applicant";
    }
}
