/*
 * Has the same shape as PlannedCourseCountContract: a Response plus a list of list items.
 */
using MelviRix.Entities;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class PlannedServiceCountContract : BaseContract
    {
        public Response response { get; set; }

        public List<list> list { get; set; }

    }
}
