using System;

namespace MelviRix.Entities
{
    /// <summary>
    /// The result of a sign-in, carrying the session Guid, the user name and the position.
    /// </summary>
    public class LoginResultEntity : BaseEntity
    {
        /// <summary>
        /// Global Unique Identifier - givend by the APi layer
        /// </summary>
        public string Guid { get; set; }

        public string UserName { get; set; }
        public string Position { get; set; }
    }
}
