/*
 * Carries a username, seafarer number and mobile number.
 */
namespace MelviRix.APIService.Contracts
{
    public class SeafarerInfoContract: BaseContract
    {
 
		public string Username { get; set; }
	
		public string seafarernumber { get; set; }

		public string MobileNumber { get; set; }
 
    }
}
