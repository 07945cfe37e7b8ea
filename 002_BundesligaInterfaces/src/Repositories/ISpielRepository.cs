/*
 * Adds match queries to the generic repository. These give finished-match counts per season, a
 * season's matches optionally limited to one club (null means all), and matches of one or two
 * clubs filtered by home/away focus and finished state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Types;

namespace Bundesliga.Interfaces.Repositories
{
    public interface ISpielRepository : IRepository<Spiel>
    {
        Task<int>                    GetFinishedMatchesCount(Saison saison);
        Task<IEnumerable<Spiel>>     GetSpieleOfSaison(Saison saison, Verein verein = null);
        Task<IEnumerable<Spiel>>     GetSpieleOfVerein(Verein verein, SpielFokus fokus, bool finished);
        Task<IEnumerable<Spiel>>     GetSpiele(Verein heimVerein, Verein gastVerein, SpielFokus spielfokus, bool finished);
    }
}
