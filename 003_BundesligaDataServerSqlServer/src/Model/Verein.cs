/*
 * A club with a name, plus the matches it played away and at home.
 */
using System.Collections.Generic;

namespace Bundesliga.DataServer.SqlServer.Model;

public class Verein
{
    /// <summary>
    /// Both sets start empty. Spiel does not override Equals, so the sets compare matches by
    /// reference.
    /// </summary>
    public Verein()
    {
        SpielGastVereinNavigations = new HashSet<Spiel>();
        SpielHeimVereinNavigations = new HashSet<Spiel>();
    }

    public int Id { get; set; }
    public string Name { get; set; }

    public virtual ICollection<Spiel> SpielGastVereinNavigations { get; set; }
    public virtual ICollection<Spiel> SpielHeimVereinNavigations { get; set; }
}
