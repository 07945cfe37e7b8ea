/*
 * Finds the highest matchday number, within the season with the given end year, that holds at
 * least one match whose home score has no '-'.
 */
using System.Linq;
using Bundesliga.DataServer.SqlServer.Model;
using Microsoft.EntityFrameworkCore;

namespace Bundesliga.DataServer.SqlServer.Services.Extensions
{
  public static class SpieltagExtensions
  {
    public static int GetMaxSpieltagNrWithCompletedMatch(this IQueryable<Spiel> spiele, int saisonEndYear)
    {
      var spieleOfSaison = spiele.Include(x => x.HeimVereinNavigation)
                                 .Include(x => x.SpieltagNavigation)
                                 .Include(x => x.SaisonNavigation)
                                 .Where (x => x.SaisonNavigation.EndYear == saisonEndYear)
                                 .ToList();
      
      // Filtering runs in memory after ToList; if no match qualifies, Max throws
      // InvalidOperationException.
      return spieleOfSaison.Where (x => x.HeimTore.IndexOf('-') < 0)
                           .Max (y => y.SpieltagNavigation.Nummer);
    }
  }
}
