/*
 * Pairs a currency identifier, held as a string, with its display name.
 */
namespace MelviRix.Models.CommonModels
{
	public class CurrenciesModel
	{
		public string CurrencyID { get; set; }
		public string CurrencyName { get; set; }
	}
}
