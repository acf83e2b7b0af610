/*
 * User list result whose entries derive display text from their first and last names.
 */
using System;
using System.Collections.Generic;

namespace MelviRix.Entities.User
{
    public class UsersEntity : BaseEntity
    {
        public List<UserEntity> Users { get; set; }
    }

    public class UserEntity
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string DisplayName
        {
            get
            {
                // Reading DisplayName replaces null names with empty strings on the object itself,
                // then trims each. For example, FirstName " A " and LastName null give "A " with a
                // trailing space.
                this.FirstName = this.FirstName ?? "";
                this.LastName = this.LastName ?? "";

                return this.FirstName.Trim() + " " + this.LastName.Trim();
            }
        }
        public string LetterName
        {
            get
            {
                string firstName = this.FirstName ?? "";
                // Upper-cases only the first character. An empty or null FirstName gives an empty
                // string.
                return firstName.Length > 0 ? firstName[0].ToString().ToUpper() : "";
            }
        }
        public int UserId { get; set; }
    }
}
