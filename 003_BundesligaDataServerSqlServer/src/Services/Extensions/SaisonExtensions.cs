/*
 * Returns the highest season EndYear found in the given query.
 */
using System.Linq;
using Bundesliga.DataServer.SqlServer.Model;

namespace Bundesliga.DataServer.SqlServer.Services.Extensions
{
  public static class SaisonExtensions
  {
    public static int GetMaxSaisonEndYear(this IQueryable<Saison> saisons)
    {
      return saisons.Max (x => x.EndYear);
    }
  }
}
