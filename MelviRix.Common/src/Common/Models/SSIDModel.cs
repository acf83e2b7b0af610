/*
 * One row of ValidateService's SSID table: a nationality name and the exact SSID length it
 * requires.
 */
namespace MelviRix.Common.Common.Models
{
    public class SSIDModel
    {
        public string Nationality { get; set; }
        public int MaxLength { get; set; }
    }
}
