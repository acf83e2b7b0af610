// Stand-in for Realm's schema attributes (Realms.PrimaryKeyAttribute, Realms.BacklinkAttribute).
using System;

namespace Realms
{
    /// <summary>
    /// Marks the property whose value identifies an object; Add with update replaces by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a read-only IQueryable property that lists the objects whose named property links to
    /// this object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BacklinkAttribute : Attribute
    {
        public BacklinkAttribute(string property)
        {
            Property = property;
        }

        public string Property { get; }
    }
}
