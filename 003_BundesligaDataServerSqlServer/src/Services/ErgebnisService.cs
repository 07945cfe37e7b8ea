/*
 * Builds league tables and ranked result lists from matches. GetTabelle files each match under its
 * host and its guest club in a dictionary keyed by club Id. Each Tabellenstand then counts its own
 * figures, and the rows are sorted by points, goal difference and goals scored. Rank labels are
 * written last, and a row tied with the one above gets an empty label. GetSortedResults orders
 * matches by the largest win from the host or guest side, and CalculateRankDiff records how far
 * each club moved against an earlier table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bundesliga.DataServer.SqlServer.Model;
using Bundesliga.Interfaces.Types;

namespace Bundesliga.DataServer.SqlServer.Services
{
  public class ErgebnisService : IErgebnisService
  {
    public async Task<List<Tabellenstand>> GetTabelle (IEnumerable<Spiel> spiele, IQueryable<Verein> vereine, SpielFokus spielFokus, HistorienFokus historienFokus)
    {
      // The whole build runs on a thread-pool thread, including the enumeration of spiele and
      // vereine.
      return await Task.Run(() =>
                            {
                              var tabelle = new Dictionary<int, Tabellenstand>();
                              // Only clubs with at least one match in spiele get a row; an
                              // unplayed match still creates the row, with zero figures.
                              PopulateTabelle(spiele, vereine, tabelle, spielFokus, historienFokus);

                              BerechneTabelle (tabelle);

                              var sortierteTabelle = tabelle.Values.ToList();
                              // List.Sort is unstable, so rows equal on all three criteria may
                              // come out in either order; SetRank then blanks the label of each
                              // such row after the first.
                              sortierteTabelle.Sort (_tabellenSortierung);

                              SetRank(sortierteTabelle, spielFokus);

                              return sortierteTabelle;
                            });         
    }

    public IEnumerable<Spiel> GetSortedResults (IEnumerable<Spiel> spiele, SpielFokus spielFokus)
    {
      var list = new List<Spiel> (spiele);
      // Any focus other than Heim, Gesamt included, uses the guest ordering; sorting a copy leaves
      // the caller's sequence untouched.
      list.Sort (spielFokus == SpielFokus.Heim ? _maxResultSortierungHeim : _maxResultSortierungGast);

      return list;
    }

    /// <summary>
    /// Each club in tabelle must appear exactly once in tabelleZuvor, or Single throws. The previous
    /// rank is the club's position in tabelleZuvor, so a shared rank with an empty Rang counts too.
    /// Example: now 3rd, before 5th gives 2, a climb of two places.
    /// </summary>
    public void CalculateRankDiff (IEnumerable<Tabellenstand> tabelle, IEnumerable<Tabellenstand> tabelleZuvor)
    {
      for (int i = 0; i < tabelle.Count(); i++)
      {
        var verein = tabelle.ElementAt(i).Verein;
        var rangZuVor = tabelleZuvor.Select ((v, index) => new { v.Verein.Id, Rang = index + 1 }).Single (v => v.Id == verein.Id).Rang;

        // Worked case: now first (i = 0) and fourth before gives -1 * (1 - 4) = 3; from 2nd down
        // to 6th gives -1 * (6 - 2) = -4.
        int rangDiff = (-1 * ((i + 1) - rangZuVor));
        
        // An unchanged rank leaves PlatzierungsDifferenz as it was, null on a fresh row.
        if (rangDiff != 0)
        {
          tabelle.ElementAt(i).PlatzierungsDifferenz = rangDiff;
        }
      }
    }

    private void SetRank (List<Tabellenstand> tabelle, SpielFokus spielFokus)
    {
      for (int i = 0; i < tabelle.Count; i++)
      {
        var tabrow = tabelle[i];
        
        // A tie needs equal points, goals scored and goals conceded against the row just above, so
        // three equal rows read "4.", "", "". With any other focus Rang is not set.
        if (spielFokus == SpielFokus.Gesamt)
        {
          if (i > 0 && (tabrow.Punkte - tabelle[i - 1].Punkte == 0) && ((tabrow.ToreErzielt - tabelle[i - 1].ToreErzielt == 0) && (tabrow.ToreGefangen - tabelle[i - 1].ToreGefangen) == 0))
          {
            tabrow.Rang = string.Empty;
          }
          else
          {
            tabrow.Rang = $"{i + 1}.";
          }
        }
        else if (spielFokus == SpielFokus.Heim)
        {
          if (i > 0 && (tabrow.HeimPunkte - tabelle[i - 1].HeimPunkte == 0 && (tabrow.HeimToreErzielt - tabelle[i - 1].HeimToreErzielt == 0) && (tabrow.HeimToreGefangen - tabelle[i - 1].HeimToreGefangen) == 0))
          {
            tabrow.Rang = string.Empty;
          }
          else
          {
            tabrow.Rang = $"{i + 1}.";
          }
        }
        else if (spielFokus == SpielFokus.Gast)
        {
          if (i > 0 && (tabrow.GastPunkte - tabelle[i - 1].GastPunkte == 0 && (tabrow.GastToreErzielt - tabelle[i - 1].GastToreErzielt == 0) && (tabrow.GastToreGefangen - tabelle[i - 1].GastToreGefangen) == 0))
          {
            tabrow.Rang = string.Empty;
          }
          else
          {
            tabrow.Rang = $"{i + 1}.";
          }
        }
      }
    }

    private void BerechneTabelle (Dictionary<int, Tabellenstand> tabelle)
    {
      foreach (var t in tabelle)
      {
        t.Value.ErmittleTabellenstandWerte();
      }
    }

    private void PopulateTabelle (IEnumerable<Spiel> spiele, IQueryable<Verein> vereine, Dictionary<int, Tabellenstand> tabelle, SpielFokus spielFokus, HistorienFokus historienFokus = HistorienFokus.Saison)
    {
      // ToDictionary throws on two clubs with the same Id, and the lookups below throw
      // KeyNotFoundException when a match names a club missing from vereine.
      var vereineDict = vereine.ToDictionary (x => x.Id, y => y);

      foreach (var spiel in spiele)
      { 
        if (!tabelle.ContainsKey (spiel.HeimVerein))
        {
          tabelle.Add (spiel.HeimVerein, new Tabellenstand
                                         {
                                           Verein = vereineDict[spiel.HeimVerein],
                                           SpielFokus = spielFokus,
                                           HistorienFokus = historienFokus
                                         });
        }
        tabelle[spiel.HeimVerein].HeimSpiele.Add (spiel);

        if (!tabelle.ContainsKey (spiel.GastVerein))
        {
          tabelle.Add(spiel.GastVerein, new Tabellenstand
                                        {
                                          Verein = vereineDict[spiel.GastVerein],
                                          SpielFokus = spielFokus,
                                          HistorienFokus = historienFokus
                                        });
        }
        tabelle[spiel.GastVerein].GastSpiele.Add(spiel);
      }
    }

    /// <summary>
    /// A negative result puts x first, giving a descending order: more points, then larger goal
    /// difference, then more goals scored. Example: both on 45 points, differences +10 and +12,
    /// returns 1 and places x second. Under Heim or Gast focus these totals already hold only that
    /// side's figures.
    /// </summary>
    private readonly Comparison<Tabellenstand> _tabellenSortierung = new Comparison<Tabellenstand> (
        (x, y) =>
        {
          if (x.Punkte < y.Punkte)
          {
            return 1;
          }
          return x.Punkte == y.Punkte
              ? x.TorDifferenz < y.TorDifferenz 
                  ? 1 
                  : x.TorDifferenz == y.TorDifferenz 
                      ? x.ToreErzielt < y.ToreErzielt ? 1 : x.ToreErzielt == y.ToreErzielt ? 0 : -1 
                      : -1
              : -1;
        }
    );

    /// <summary>
    /// Largest home margin first, so 5:0 comes before 4:0. For equal margins more home goals come
    /// first (4:1 before 3:0), then the later matchday. int.Parse throws FormatException on a
    /// non-numeric score, so only matches with numeric scores can be sorted.
    /// </summary>
    private readonly Comparison<Spiel> _maxResultSortierungHeim = new Comparison<Spiel> (
        (x, y) =>
        {
          var xHeimTore = int.Parse(x.HeimTore);
          var xTorDiff = xHeimTore - int.Parse(x.GastTore);
          var yHeimTore = int.Parse(y.HeimTore);
          var yTorDiff = yHeimTore - int.Parse(y.GastTore);
          if (xTorDiff < yTorDiff)
          {
            return 1;
          }

          if (xTorDiff == yTorDiff)
          {
            if (xHeimTore < yHeimTore)
            {
              return 1;
            }

            if (xHeimTore > yHeimTore)
            {
              return -1;
            }

            // SpieltagNavigation is read only on a full score tie and must be loaded or lazily
            // loadable then.
            if (x.SpieltagNavigation.Nummer > y.SpieltagNavigation.Nummer)
            {
              return -1;
            }

            return x.SpieltagNavigation.Nummer < y.SpieltagNavigation.Nummer ? 1 : 0;
          }

          return -1;
        }
    );

    /// <summary>
    /// Ascending home-minus-guest margin puts the biggest away wins first: 0:5 (-5) before 0:3
    /// (-3). For equal margins the higher-scoring game comes first (2:5 before 0:3), then the later
    /// matchday.
    /// </summary>
    private readonly Comparison<Spiel> _maxResultSortierungGast = new Comparison<Spiel> (
        (x, y) =>
        {
          var xHeimTore = int.Parse(x.HeimTore);
          var xTorDiff = xHeimTore - int.Parse(x.GastTore);
          var yHeimTore = int.Parse(y.HeimTore);
          var yTorDiff = yHeimTore - int.Parse(y.GastTore);
          if (xTorDiff < yTorDiff)
          {
            return -1;
          }

          if (xTorDiff == yTorDiff)
          {
            if (xHeimTore > yHeimTore)
            {
              return -1;
            }

            if (xHeimTore < yHeimTore)
            {
              return 1;
            }

            if (x.SpieltagNavigation.Nummer > y.SpieltagNavigation.Nummer)
            {
              return -1;
            }

            return x.SpieltagNavigation.Nummer < y.SpieltagNavigation.Nummer ? 1 : 0;
          }

          return 1;
        }
    );
  }
}
