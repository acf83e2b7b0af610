/*
 * Result carrying a Guid string and a username alongside BaseEntity's status fields.
 */
using System;

namespace MelviRix.Entities
{
    public class UserOTPResultEntity : BaseEntity
    {
        public string Guid { get; set; }
        public string Username { get; set; }
    }
}
