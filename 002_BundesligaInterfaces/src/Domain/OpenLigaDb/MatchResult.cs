/*
 * Data holder for one result entry of a match. It holds points for each team, order and type ids,
 * and a name and description.
 */
namespace Bundesliga.Interfaces.Domain.OpenLigaDb
{
	public class MatchResult
	{
		public int ResultID { get; set; }
		public int ResultOrderID { get; set; }
		public int ResultTypeID { get; set; }
		public int PointsTeam1 { get; set; }
		public int PointsTeam2 { get; set; }
		public string ResultDescription { get; set; }
		public string ResultName { get; set; }
	}
}
