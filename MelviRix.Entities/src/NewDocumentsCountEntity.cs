/*
 * Document count result holding a list of Response entries plus a list of ResultID and
 * ServiceStatusId pairs.
 */
using System.Collections.Generic;

namespace MelviRix.Entities
{
    public class list
    {
        public int ResultID { get; set; }
        public int ServiceStatusId { get; set; }
    }
    public class NewDocumentsCountEntity : BaseEntity
    {
        public List<Response> response { get; set; }
        public List<list> list { get; set; }
    }
}
