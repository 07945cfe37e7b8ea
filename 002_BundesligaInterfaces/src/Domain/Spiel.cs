/*
 * Match entity that stores the season, matchday and both clubs twice: as ids and as related
 * objects. Goals are stored as strings. Each constructor copies the ids from the objects it is
 * given, so none of those objects may be null. Goals stored as "-" mark a match that has no result
 * yet.
 */
using System;
using System.Globalization;

namespace Bundesliga.Interfaces.Domain
{
	[Serializable]
	public sealed class Spiel
	{
		public int    Id           { get; set; }
		public int    Saison       { get; set; }
		public int    Spieltag     { get; set; }
		public int    HeimVerein   { get; set; }
		public int    GastVerein   { get; set; }
		public string HeimTore     { get; set; }
		public string GastTore     { get; set; }
		/// <summary>
		/// True only when both goal strings are non-empty and contain no '-'. The "-" placeholder,
		/// null and "" all give false.
		/// </summary>
		public bool   IsCompleted  => !string.IsNullOrEmpty(HeimTore) && !HeimTore.Contains('-') && !string.IsNullOrEmpty(GastTore) && !GastTore.Contains('-');

		public Verein HeimVereinEntity { get; set; }
		public Verein GastVereinEntity { get; set; }
		public Saison SaisonEntity     { get; set; }
		public Spieltag SpieltagEntity { get; set; }

		public Spiel() { }

		/// <summary>
		/// Stores the integer goals as invariant-culture text; for example, 2 and 1 become "2" and
		/// "1", which makes IsCompleted true.
		/// </summary>
		public Spiel(Saison saison, Spieltag spieltag, Verein heimverein, Verein gastverein, int heimtore, int gasttore)
		{
			SaisonEntity = saison;
			Saison       = saison.Id;
			SpieltagEntity  = spieltag;
			Spieltag     = spieltag.Id;
			HeimTore     = heimtore.ToString(CultureInfo.InvariantCulture);
			GastTore     = gasttore.ToString(CultureInfo.InvariantCulture);
			HeimVereinEntity = heimverein;
			GastVereinEntity = gastverein;

			HeimVerein = heimverein.Id;
			GastVerein = gastverein.Id;
		}

		public Spiel(Saison saison, Spieltag spieltag, Verein heimverein, Verein gastverein, string heimtore, string gasttore)
		{
			SaisonEntity = saison;
			Saison = saison.Id;
			SpieltagEntity = spieltag;
			Spieltag = spieltag.Id;
			HeimTore = heimtore;
			GastTore = gasttore;
			HeimVereinEntity = heimverein;
			GastVereinEntity = gastverein;

			HeimVerein = heimverein.Id;
			GastVerein = gastverein.Id;
		}

		/// <summary>
		/// Creates an unplayed match whose goals are both "-". IsCompleted,
		/// BundesligaHelper.IsMatchFinished and Tabellenstand all treat this as having no result.
		/// </summary>
		public Spiel(Saison saison, Spieltag spieltag, Verein heimverein, Verein gastverein)
		{
			SaisonEntity = saison;
			Saison    = saison.Id;
			SpieltagEntity = spieltag;
			Spieltag     = spieltag.Id;
			HeimTore     = @"-";
			GastTore     = "-";
			HeimVereinEntity = heimverein;
			GastVereinEntity = gastverein;

			HeimVerein = heimverein.Id;
			GastVerein = gastverein.Id;
		}

		public override string ToString()
		{
			// For example, clubs A and B with goals 2 and 1 print as "A - B 2:1". If the club
			// objects are not loaded, the names are left blank.
			return $"{HeimVereinEntity?.Name} - {GastVereinEntity?.Name} {HeimTore}:{GastTore}";
		}
	}
}
