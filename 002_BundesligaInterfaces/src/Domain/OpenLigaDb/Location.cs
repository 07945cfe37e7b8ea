/*
 * Data holder for a match venue, with its id, city and stadium name.
 */
namespace Bundesliga.Interfaces.Domain.OpenLigaDb
{
	public class Location
	{
		public int LocationID { get; set; }
		public string LocationCity { get; set; }
		public string LocationStadium { get; set; }
	}
}
