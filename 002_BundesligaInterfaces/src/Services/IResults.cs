/*
 * Read-only access to the loaded clubs, seasons and matchdays, plus the current season and
 * matchday numbers, with a Refresh call.
 */
using System.Collections.Generic;
using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Services
{
    public interface IResults
    {
        IEnumerable<Verein>     Vereine                  { get; }
		IEnumerable<Saison>     Saisons                  { get; }
        IEnumerable<Spieltag>   Spieltage                { get; }
		Saison                  CurrentSaison            { get; }
		IList<int>              SpieltagNummernCurrentSaison { get; }
        int                     CurrentSpieltagNummer    { get; }
		void Refresh();
    }
}
