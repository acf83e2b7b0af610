/*
 * Wraps a list of per-status document counts with BaseContract's members.
 */
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts
{
    public class SeafarerDocumentByStatusesContract : BaseContract
    {
        public List<SeafarerDocumentByStatusContract>  Statuses { get; set; }
    }
}
