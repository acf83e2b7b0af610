/*
 * Keeps only the ASCII digits 0 to 9 of a string and drops everything else, so "+1 (555) 12"
 * becomes "155512".
 */
using System.Text;

namespace MelviRix.Common.Utilities
{
    public class StringReplaceHelper
    {
        public string RemoveSpecialCharacters(string str)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in str)
            {
                if (c >= '0' && c <= '9')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
