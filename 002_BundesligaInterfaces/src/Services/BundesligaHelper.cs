/*
 * Static helpers for season arithmetic and for telling played matches from unplayed ones.
 */
using System;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Types;

namespace Bundesliga.Interfaces.Services
{
	public static class BundesligaHelper
	{
		/// <summary>
		/// Uses 1 July in local time as the switch. Any date from 1 July onward gives next year;
		/// earlier dates give the current year.
		/// </summary>
		public static int GetCurrentSaisonEndYear()
		{
			var timeSpan = DateTime.Now.Subtract(new DateTime(DateTime.Now.Year, 7, 1));

			return (timeSpan.Ticks >= 0) ? DateTime.Now.Year + 1 : DateTime.Now.Year;
		}

		/// <summary>
		/// Returns 30 for seasons ending before 1966, 38 for the season ending 1992, and 34
		/// otherwise.
		/// </summary>
		public static int GetMaxSpielttagNrOfSaison(this Saison saison)
		{
			if (saison.EndYear < 1966)
				return 30;

			if (saison.EndYear == 1992)
				return 38;

			return 34;
		}

		/// <summary>
		/// A match is finished when both goal strings parse as integers, so "-" or null counts as
		/// unplayed.
		/// </summary>
		public static readonly Func<Spiel, bool> IsMatchFinished = spiel =>
		{
			int tore;
			return int.TryParse(spiel.HeimTore, out tore) && int.TryParse(spiel.GastTore, out tore);
		};
	}
}
