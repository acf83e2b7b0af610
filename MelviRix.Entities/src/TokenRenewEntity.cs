/*
 * Result carrying a token string with BaseEntity's message and status code.
 */
namespace MelviRix.Entities
{
    public class TokenRenewEntity : BaseEntity
    {
        public string token { get; set; }
    }
}
