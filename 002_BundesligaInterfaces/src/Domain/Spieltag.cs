/*
 * Matchday entity holding its season as both id and object, plus its number, date and list of
 * matches.
 */
using System;
using System.Collections.Generic;

namespace Bundesliga.Interfaces.Domain
{
	[Serializable]
	public sealed class Spieltag
	{
		public int        Id          { get; set; }
		public int        Saison      { get; set; }
		public int        Nummer      { get; set; }
		public DateTime   Datum   { get; set; }

		public Saison         SaisonEntity { get; set; }
		public List<Spiel> Spiele       { get; set; }

		public Spieltag() { }

		/// <summary>
		/// Id is left at its default here. The season id is copied from the given season, which
		/// must not be null.
		/// </summary>
		public Spieltag(Saison saison, List<Spiel> spiele, int nummer, DateTime datum)
		{
			SaisonEntity = saison;
			Saison    = saison.Id;
			Nummer  = nummer;
			Datum = datum;
			Spiele = spiele;
		}

		/// <summary>
		/// Shows the season through Saison.ToString, followed by the date and the matchday number.
		/// </summary>
		public override string ToString()
		{
			return $"Saison {SaisonEntity} {Datum} {Nummer}";
		}
	}
}
