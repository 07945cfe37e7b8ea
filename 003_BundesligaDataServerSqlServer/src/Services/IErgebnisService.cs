/*
 * Declares the results operations: ordering matches for a focus, building a standings table
 * asynchronously from matches and clubs, and comparing two tables to get rank changes.
 */
using Bundesliga.DataServer.SqlServer.Model;
using Bundesliga.Interfaces.Types;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Bundesliga.DataServer.SqlServer.Services;

public interface IErgebnisService
{
    IEnumerable<Spiel> GetSortedResults(IEnumerable<Spiel> spiele, SpielFokus spielFokus);
    Task<List<Tabellenstand>> GetTabelle(IEnumerable<Spiel> spiele, IQueryable<Verein> vereine, SpielFokus spielFokus, HistorienFokus historienFokus);
    /// <summary>
    /// Returns nothing, so rank differences can only be written into the passed table entries.
    /// </summary>
    void CalculateRankDiff(IEnumerable<Tabellenstand> tabelle, IEnumerable<Tabellenstand> tabelleZuvor);
}
