/*
 * Adds matchday queries to the generic repository: matchdays from a given one onward, the latest
 * matchday overall or with results in a season, and all matchdays of a season.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Repositories
{
    public interface ISpieltagRepository : IRepository<Spieltag>
    {
        Task<IEnumerable<Spieltag>> GetAllSpieltageFrom(Spieltag spieltag);
        Task<Spieltag>              GetMaxSpieltag();
        Task<Spieltag>              GetMaxSpieltagWithResults(Saison saison);
        Task<IEnumerable<Spieltag>> GetAllSpieltageOfSaison(Saison saison);
    }
}
