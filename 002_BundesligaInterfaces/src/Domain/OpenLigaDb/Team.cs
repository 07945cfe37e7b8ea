/*
 * Data holder for a team, with its id, name and icon address.
 */
namespace Bundesliga.Interfaces.Domain.OpenLigaDb
{
	public class Team
	{
		public int TeamId { get; set; }
		public string TeamName { get; set; }
		public string TeamIconUrl { get; set; }
	}
}
