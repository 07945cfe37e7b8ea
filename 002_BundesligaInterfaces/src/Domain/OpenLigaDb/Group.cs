/*
 * Data holder for a match group, with its id, sort order and name.
 */
namespace Bundesliga.Interfaces.Domain.OpenLigaDb
{
	public class Group
	{
		public int GroupID { get; set; }
		public int GroupOrderID { get; set; }
		public string GroupName { get; set; }
	}
}
