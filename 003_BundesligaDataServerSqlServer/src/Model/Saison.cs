/*
 * A season, identified by the year it ends, with its matches and matchdays; the constructor starts
 * both collections as empty sets.
 */
using System.Collections.Generic;

namespace Bundesliga.DataServer.SqlServer.Model;

public class Saison
{
    public Saison()
    {
        Spiele = new HashSet<Spiel>();
        Spieltage = new HashSet<Spieltag>();
    }

    public int Id { get; set; }
    public int EndYear { get; set; }

    public virtual ICollection<Spiel> Spiele { get; set; }
    public virtual ICollection<Spieltag> Spieltage { get; set; }

    public override string ToString()
    {
        // For example, an EndYear of 2021 gives "Saison 2020/2021".
        return $"Saison {this.EndYear - 1}/{this.EndYear}";
    }
}
