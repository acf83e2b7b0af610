/*
 * Carries a username with BaseContract's members.
 */
namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
	public class TagServiceContract : BaseContract
	{
		public string Username { get; set; }
	}
}
