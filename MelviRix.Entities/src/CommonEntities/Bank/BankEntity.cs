/*
 * A bank as a nullable id and a name, plus a wrapper listing banks.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Bank
{
    public class BankEntity
    {
        public int? BankId { get; set; }
        public string BankName { get; set; }
    }

    public class BanksEntity
    {
        public List<BankEntity> Banks { get; set; }
    }
}
