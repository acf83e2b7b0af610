/*
 * Same shape as PlannedCourseCountEntity: a single Response plus a list of list entries.
 */
using System.Collections.Generic;

namespace MelviRix.Entities
{
    public class PlannedServiceCountEntity : BaseEntity
    {
        public Response response { get; set; }
        public List<list> list { get; set; }
    }
}
