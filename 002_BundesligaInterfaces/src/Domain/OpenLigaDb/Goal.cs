/*
 * Data holder for one goal of an OpenLigaDb match. It carries the scorer, the minute, flags for
 * overtime, own goal and penalty, and the two team scores the goal records.
 */
namespace Bundesliga.Interfaces.Domain.OpenLigaDb
{
	public class Goal
	{
		public int GoalID { get; set; }
		public int GoalGetterID { get; set; }
		public string GoalGetterName { get; set; }
		public bool IsOvertime { get; set; }
		public bool IsOwnGoal { get; set; }
		public bool IsPenalty { get; set; }
		public int MatchMinute { get; set; }
		public int ScoreTeam1 { get; set; }
		public int ScoreTeam2 { get; set; }
	}
}
