/*
 * Computes one club's table row from its home and away matches. ErmittleTabellenstandWerte clears
 * all counters, then tallies wins, draws, losses and goals from every match whose scores parse as
 * integers. If SpielFokus asks for it, the totals are then narrowed to home or away only. Points
 * are derived on each read from wins, draws and a win factor, and CompareTo orders rows like a
 * league table. Callers set HeimSpiele, GastSpiele, SpielFokus and HistorienFokus before calling
 * ErmittleTabellenstandWerte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Types;

namespace Bundesliga.Interfaces.Domain
{
	public class Tabellenstand : IComparable
	{
		private IList<Spiel> _heimSpiele;
		private IList<Spiel> _gastSpiele;
        /// <summary>
        /// Points per win, 3 by default. GetDaten can lower it to 2, and nothing here raises it
        /// again, so it stays at 2 for the life of the instance.
        /// </summary>
        private SiegPunkte   _siegPunktFaktor = SiegPunkte.Faktor3;

        public int? PlatzierungsDifferenz { get; set; }
		public HistorienFokus HistorienFokus { get; set; }

		/// <summary>
		/// Created on first read, so callers can add matches without a null check. Assigning null
		/// only causes a fresh empty list on the next read.
		/// </summary>
		public IList<Spiel> HeimSpiele
		{
			get { return _heimSpiele ?? (_heimSpiele = new List<Spiel>()); }
			set { _heimSpiele = value; }
		}

		public IList<Spiel> GastSpiele
		{
			get { return _gastSpiele ?? (_gastSpiele = new List<Spiel>()); }
			set { _gastSpiele = value; }
		}

		public SpielFokus SpielFokus { get; set; }

		public int TorDifferenz { get { return ToreErzielt - ToreGefangen; } }

		public string Rang { get; set; }

		public Verein Verein { get; set; }

		/// <summary>
		/// Counts only matches whose scores parse as integers. Any focus other than Heim or Gast
		/// counts both lists.
		/// </summary>
		public int SpielAnzahl
		{
			get
			{
				var anzahlHeimspiele = HeimSpiele.Where(BundesligaHelper.IsMatchFinished).Count();
				var anzahlGastspiele = GastSpiele.Where(BundesligaHelper.IsMatchFinished).Count();

				if (SpielFokus == SpielFokus.Heim)
					return anzahlHeimspiele;

				if (SpielFokus == SpielFokus.Gast)
					return anzahlGastspiele;

				return anzahlHeimspiele + anzahlGastspiele; // Gesamt
			}
		}

		public int Siege { get; set; }
		public int Remis { get; set; }
		public int Niederlagen { get; set; }
		public int ToreErzielt { get; set; }
		public int ToreGefangen { get; set; }
		/// <summary>
		/// Computed on every read, so it reflects whatever win factor is in effect at that moment.
		/// </summary>
		public int Punkte { get { return GetPunkte(Siege, Remis); } }

		public int AnzahlHeimSpiele => HeimSpiele.Where(BundesligaHelper.IsMatchFinished).Count();
		public int HeimSiege { get; set; }
		public int HeimRemis { get; set; }
		public int HeimNiederlagen { get; set; }
		public int HeimToreErzielt { get; set; }
		public int HeimToreGefangen { get; set; }
		public int HeimPunkte { get { return GetPunkte(HeimSiege, HeimRemis); } }

		public int AnzahlGastSpiele => GastSpiele.Where(BundesligaHelper.IsMatchFinished).Count();
		public int GastSiege { get; set; }
		public int GastRemis { get; set; }
		public int GastNiederlagen { get; set; }
		public int GastToreErzielt { get; set; }
		public int GastToreGefangen { get; set; }
		public int GastPunkte { get { return GetPunkte(GastSiege, GastRemis); } }
		
		/// <summary>
		/// Under Gesamt the totals already hold home plus away, because GetDaten raises both the
		/// total and the split counters. Heim or Gast then overwrite the totals with that side's
		/// figures.
		/// </summary>
		public void ErmittleTabellenstandWerte()
		{
			InitValues();

			GetDaten(HeimSpiele, true);
			GetDaten(GastSpiele, false);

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

		/// <summary>
		/// Tallies from the club's point of view. In home matches (heim true) the home score counts
		/// as goals scored; in away matches the away score does. Matches with unparsable scores are
		/// skipped.
		/// </summary>
		private void GetDaten(IEnumerable<Spiel> spiele, bool heim)
		{
			var firstRun = true;

			foreach (var spiel in spiele)
			{
			    int heimtore,
			        gasttore;

			    if (int.TryParse(spiel.HeimTore, out heimtore) && int.TryParse(spiel.GastTore, out gasttore))
			    {
			        if (heimtore > gasttore)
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
			        else if (gasttore > heimtore)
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
			        else if (gasttore == heimtore)
			        {
			            Remis++;

			            if (heim)
			                HeimRemis++;
			            else
			                GastRemis++;
			        }

			        // For example, an away match ending 1:3 adds a win, +3 to ToreErzielt and +1
			        // to ToreGefangen, on both the total and the Gast counters.
			        if (heim)
			        {
			            ToreErzielt += heimtore;
			            ToreGefangen += gasttore;

			            HeimToreErzielt += heimtore;
			            HeimToreGefangen += gasttore;
			        }
			        else
			        {
			            ToreErzielt += gasttore;
			            ToreGefangen += heimtore;

			            GastToreErzielt += gasttore;
			            GastToreGefangen += heimtore;
			        }

			        // Checked on each parsed match until it fires once. Any match from a season
			        // ending 1995 or earlier switches to two points per win, unless the focus is
			        // EwigeTabelle. This needs SpieltagEntity and its SaisonEntity to be loaded.
			        if (firstRun && spiel.SpieltagEntity.SaisonEntity.EndYear <= 1995 && HistorienFokus != HistorienFokus.EwigeTabelle)
			        {
			            _siegPunktFaktor = SiegPunkte.Faktor2;

			            firstRun = false;
			        }
			    }
			}
		}

		/// <summary>
		/// For example, 10 wins and 5 draws give 35 points with factor 3, or 25 with factor 2.
		/// </summary>
		private int GetPunkte(int siege, int remis)
		{
			return (siege * (int)_siegPunktFaktor) + remis;
		}

		/// <summary>
		/// Sorts in descending table order: more points first, then goal difference, then goals
		/// scored. For example, 50 points against 48 returns -1, so Sort places this row first. An
		/// argument that is not a Tabellenstand compares as equal.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is Tabellenstand other)
			{
				if (this.Punkte < other.Punkte)
					return 1;

				if (this.Punkte == other.Punkte)
				{
					if (this.TorDifferenz < other.TorDifferenz)
						return 1;

					if (this.TorDifferenz == other.TorDifferenz)
					{
						if (this.ToreErzielt < other.ToreErzielt)
							return 1;

						if (this.ToreErzielt == other.ToreErzielt)
							return 0;

						return -1;
					}

					return -1;
				}

				return -1;
			}

			return 0;
		}
	}
}
