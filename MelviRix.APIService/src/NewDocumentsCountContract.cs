/*
 * Contract that adds a list of Response items and a list of list items to the fields inherited
 * from BaseContract.
 */
using System.Collections.Generic;
using MelviRix.APIService.Contracts;
using Newtonsoft.Json;
using MelviRix.Entities;

namespace MelviRix.APIService
{
	public class NewDocumentsCountContract : BaseContract
	{
		//attributes
		public List<Response> response { get; set; }

		public List<list> list { get; set; }
	}
}
