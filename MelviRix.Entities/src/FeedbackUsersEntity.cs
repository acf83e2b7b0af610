/*
 * Users returned for feedback, each identified by id and name parts. The Users list has no
 * initializer and starts null.
 */
using System.Collections.Generic;

namespace MelviRix.Entities 
{
    public class FeedbackUsersEntity : BaseEntity
    {
        public List<FeedbackUserEntity> Users { get; set; }
    }

    public class FeedbackUserEntity
    {
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
