using System.Collections.Generic;
using System.Threading.Tasks;
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Types;

namespace Bundesliga.Interfaces.Services
{
    /// <summary>
    /// Async contract for match evaluation. It gives one match's result for a given club, a league
    /// table built from matches under a home/away and history focus, and sorted match lists.
    /// </summary>
    public interface IErgebnisService
    {   
        Task<Resultat>             GetResultat(Verein verein, Spiel spiel);
        Task<List<Tabellenstand>>  GetTabelle(IEnumerable<Spiel> spiele, SpielFokus spielFokus, HistorienFokus historienFokus);
        Task<IEnumerable<Spiel>>   GetSortedResults(IEnumerable<Spiel> spiele, SpielFokus spielFokus);
    }
}
