/*
 * Pairs a Response from MelviRix.Entities with a list of its list type.
 */
using MelviRix.Entities;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class PlannedCourseCountContract : BaseContract
    {
        public Response response { get; set; }

        public List<list> list { get; set; }

    }
}
