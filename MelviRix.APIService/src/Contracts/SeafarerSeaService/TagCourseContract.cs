/*
 * Carries a username with BaseContract's members.
 */
namespace MelviRix.APIService.Contracts.SeafarerSeaService
{
	public class TagCourseContract : BaseContract
	{
		public string Username { get; set; }
	}
}
