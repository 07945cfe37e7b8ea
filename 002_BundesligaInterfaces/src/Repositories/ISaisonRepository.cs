/*
 * Extends the generic repository with season queries. These cover lookups by end year, matchday or
 * club, the latest season and whether it is complete, its clubs and matchday counts, an existence
 * check, and replacing a whole season.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Repositories
{
    public interface ISaisonRepository : IRepository<Saison>
    {
        Task<IEnumerable<Saison>> GetAllSeasons(Verein verein);
        Task<Saison> GetSaisonByEndYear(int endYear);
        Task<Saison> GetSaisonBySpieltag(Spieltag spieltag);
        Task<Saison> GetMaxSaison();
        Task<bool> IsMaxSaisonComplete();
        Task<IEnumerable<Verein>> GetSaisonVereine(Saison saison);
        Task<int> GetMaxSpieltagMatchCount(Saison saison);
        Task<int> GetMaxSpieltagNummerOfSaison(Saison saison);
        Task<bool> SaisonExists(Saison saison);
        Task<int> ReplaceSaison(Saison saison);
    }
}
