/*
 * One matchday: its number, date and season, and the matches played on it.
 */
using System;
using System.Collections.Generic;

namespace Bundesliga.DataServer.SqlServer.Model;

public class Spieltag
{
    public int Id { get; set; }
    public int Saison { get; set; }
    public int Nummer { get; set; }
    public DateTime Datum { get; set; }

    public virtual Saison SaisonNavigation { get; set; }
    public virtual ICollection<Spiel> Spiele { get; set; }
}
