/*
 * Holds a store's integer ID, its IDS string and a description.
 */
namespace FO.Module_Serv
{
	public class StoreInfo
	{
		public int ID { get; set; }
		public string IDS { get; set; }
		public string Description { get; set; }

	}
}
