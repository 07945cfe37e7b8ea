/*
 * Holds one club's row of a league table. HeimSpiele and GastSpiele are filled from outside, and
 * ErmittleTabellenstandWerte turns them into wins, draws, losses and goals, kept overall and split
 * into home and away. The SpielFokus decides whether the overall figures are the sum of both sides
 * or only the home or away side. Points are worked out on each read from wins, draws and a per-row
 * win factor that GetDaten may lower for early seasons. CompareTo ranks rows the same way as the
 * table sort in the result service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bundesliga.DataServer.SqlServer.Model;
using Bundesliga.Interfaces.Types;

namespace Bundesliga.DataServer.SqlServer.Services
{
  public class Tabellenstand : IComparable
  {
    public int? PlatzierungsDifferenz { get; set; }
    public HistorienFokus HistorienFokus { get; set; }
    
    public IList<Spiel> HeimSpiele
    {
      // The getter never returns null: a null list, including one set through the setter, is
      // replaced by a new empty list.
      get { return _heimSpiele ?? (_heimSpiele = new List<Spiel>()); }
      set { _heimSpiele = value; }
    }

    public IList<Spiel> GastSpiele
    {
      get { return _gastSpiele ?? (_gastSpiele = new List<Spiel>()); }
      set { _gastSpiele = value; }
    }
    
    public SpielFokus SpielFokus { get; set; }
    /// <summary>
    /// Under Heim or Gast focus ToreErzielt and ToreGefangen hold only that side's goals, so this
    /// difference does too.
    /// </summary>
    public int TorDifferenz => ToreErzielt - ToreGefangen;
    public string Rang { get; set; }
    public Verein Verein { get; set; }

    public int SpielAnzahl
    {
      get
      {
        // Only matches whose two scores both parse as integers count.
        var heimspieleFiltered = HeimSpiele.Count(_isMatchFinished);
        var gastspieleFiltered = GastSpiele.Count(_isMatchFinished);
        if (SpielFokus == SpielFokus.Heim)
        {
          return heimspieleFiltered;
        }

        if (SpielFokus == SpielFokus.Gast)
        {
          return gastspieleFiltered;
        }

        return heimspieleFiltered + gastspieleFiltered;
      }
    }

    public int Siege { get; set; }
    public int Remis { get; set; }
    public int Niederlagen { get; set; }
    public int ToreErzielt { get; set; }
    public int ToreGefangen { get; set; }
    public int Punkte => GetPunkte(Siege, Remis);

    public int AnzahlHeimSpiele => HeimSpiele.Count(_isMatchFinished);
    public int HeimSiege { get; set; }
    public int HeimRemis { get; set; }
    public int HeimNiederlagen { get; set; }
    public int HeimToreErzielt { get; set; }
    public int HeimToreGefangen { get; set; }
    public int HeimPunkte => GetPunkte(HeimSiege, HeimRemis);

    public int AnzahlGastSpiele => GastSpiele.Count(_isMatchFinished);
    public int GastSiege { get; set; }
    public int GastRemis { get; set; }
    public int GastNiederlagen { get; set; }
    public int GastToreErzielt { get; set; }
    public int GastToreGefangen { get; set; }
    public int GastPunkte => GetPunkte(GastSiege, GastRemis);

    public void ErmittleTabellenstandWerte()
    {
      // Resetting first lets the method run again without counting any match twice.
      InitValues();
      GetDaten(HeimSpiele, true);
      GetDaten(GastSpiele, false);

      // Under Gesamt the totals stay the sum of both passes; under Heim or Gast they are
      // overwritten with that side alone.
      if (SpielFokus == SpielFokus.Heim)
      {
        Siege = HeimSiege;
        Remis = HeimRemis;
        Niederlagen = HeimNiederlagen;
        ToreErzielt = HeimToreErzielt;
        ToreGefangen = HeimToreGefangen;
      }

      if (SpielFokus == SpielFokus.Gast)
      {
        Siege = GastSiege;
        Remis = GastRemis;
        Niederlagen = GastNiederlagen;
        ToreErzielt = GastToreErzielt;
        ToreGefangen = GastToreGefangen;
      }
    }

    private void InitValues()
    {
      Siege = 0;
      Remis = 0;
      Niederlagen = 0;
      ToreErzielt = 0;
      ToreGefangen = 0;

      HeimSiege = 0;
      HeimRemis = 0;
      HeimNiederlagen = 0;
      HeimToreErzielt = 0;
      HeimToreGefangen = 0;

      GastSiege = 0;
      GastRemis = 0;
      GastNiederlagen = 0;
      GastToreErzielt = 0;
      GastToreGefangen = 0;
    }

    private void GetDaten (IEnumerable<Spiel> spiele, bool heim)
    {
      var isFirstGame = true;
      foreach (var spiel in spiele)
      {
        int heimTore, gastTore;
        // A match with a non-numeric score is skipped entirely, so it changes no result, goals or
        // point factor.
        if (!int.TryParse (spiel.HeimTore, out heimTore) || !int.TryParse (spiel.GastTore, out gastTore))
        {
          continue;
        }

        // Example: a 2:1 match in the home list adds a win, 2 scored and 1 conceded; the same
        // match in the guest list adds a loss, 1 scored and 2 conceded.
        if (heimTore > gastTore)
        {
          if (heim)
          {
            Siege++;
            HeimSiege++;
          }
          else
          {
            Niederlagen++;
            GastNiederlagen++;
          }
        }
        else if (gastTore > heimTore)
        {
          if (heim)
          {
            Niederlagen++;
            HeimNiederlagen++;
          }
          else
          {
            Siege++;
            GastSiege++;
          }
        }
        else if (gastTore == heimTore)
        {
          Remis++;
          if (heim)
          {
            HeimRemis++;
          }
          else
          {
            GastRemis++;
          }
        }

        if (heim)
        {
          ToreErzielt += heimTore;
          ToreGefangen += gastTore;
          HeimToreErzielt += heimTore;
          HeimToreGefangen += gastTore;
        }
        else
        {
          ToreErzielt += gastTore;
          ToreGefangen += heimTore;
          GastToreErzielt += gastTore;
          GastToreGefangen += heimTore;
        }

        // The first scored match with a season ending in 1995 or earlier switches this row to two
        // points per win, unless the focus is EwigeTabelle. The factor is never reset to three.
        if (isFirstGame && spiel.SaisonNavigation.EndYear <= 1995 && HistorienFokus != HistorienFokus.EwigeTabelle)
        {
          _siegPunktFaktor = SiegPunkte.Faktor2;
          isFirstGame = false;
        }
      }
    }
    
    /// <summary>
    /// Uses the same rule as the check at the top of GetDaten: both scores must parse as integers.
    /// </summary>
    private Func<Spiel, bool> _isMatchFinished = spiel =>
    {
      int heimTore, gastTore;
      return int.TryParse (spiel.HeimTore, out heimTore) && int.TryParse (spiel.GastTore, out gastTore);
    };

    private IList<Spiel> _heimSpiele;
    private IList<Spiel> _gastSpiele;

    /// <summary>
    /// Kept per row and changed only by GetDaten; every points property reads it.
    /// </summary>
    private SiegPunkte _siegPunktFaktor = SiegPunkte.Faktor3;

    private int GetPunkte(int siege, int remis)
    {
      // Example: 10 wins and 4 draws give 10 times the factor's integer value, plus 4.
      return siege * (int)_siegPunktFaktor + remis;
    }

    public int CompareTo (object obj)
    {
      // Null or any other type compares as equal. Otherwise the row with fewer points, then
      // smaller goal difference, then fewer goals scored sorts after, returning 1.
      var tabelleneintrag = obj as Tabellenstand;
      
      if (tabelleneintrag != null)
      {
        if (Punkte < tabelleneintrag.Punkte)
        {
          return 1;
        }

        if (Punkte == tabelleneintrag.Punkte)
        {
          if (TorDifferenz < tabelleneintrag.TorDifferenz)
          {
            return 1;
          }

          if (TorDifferenz == tabelleneintrag.TorDifferenz)
          {
            if (ToreErzielt < tabelleneintrag.ToreErzielt)
            {
              return 1;
            }

            return ToreErzielt == tabelleneintrag.ToreErzielt ? 0 : -1;
          }
          return -1;
        }
        return -1;
      }
      return 0;
    }
  }
}
