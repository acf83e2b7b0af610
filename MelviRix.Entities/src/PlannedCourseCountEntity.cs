/*
 * Holds a single Response, not a list as in NewDocumentsCountEntity, plus list entries.
 */
using System.Collections.Generic;

namespace MelviRix.Entities
{
    public class PlannedCourseCountEntity : BaseEntity
    {
        public Response response { get; set; }
        public List<list> list { get; set; }
    }
}
