/*
 * Course holds a three-letter code; CourseCmpl holds the word Course.
 */
namespace MelviRix.Common.Common.ItemConstants
{
    public class ServiceStatusCodeConstants
    {
        public const string Course = "CRS";
        public const string CourseCmpl = "Course";
    }
}
