/*
 * Data holder for one match that gathers the venue, group, both teams, goals and result entries.
 * Kickoff is kept both as local time and as UTC. NumberOfViewers is nullable so that a missing
 * attendance is not mistaken for zero.
 */
using System;
using System.Collections.Generic;

namespace Bundesliga.Interfaces.Domain.OpenLigaDb
{
	public class Match
	{
		public int MatchID { get; set; }
		public DateTime MatchDateTime { get; set; }
		public DateTime MatchDateTimeUTC { get; set; }
		public bool MatchIsFinished { get; set; }
		public Location Location { get; set; }
		public List<Goal> Goals { get; set; }
		public Group Group { get; set; }
		public DateTime LastUpdateDateTime { get; set; }
		public string LeagueName { get; set; }
		public Team Team1 { get; set; }
		public Team Team2 { get; set; }
		public List<MatchResult> MatchResults { get; set; }
		public int? NumberOfViewers { get; set; }
		public string TimeZoneID { get; set; }
	}
}
