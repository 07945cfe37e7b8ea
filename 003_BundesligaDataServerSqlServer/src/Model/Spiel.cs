/*
 * One match: its season, matchday and home and away clubs as integer values, each paired with a
 * navigation object, plus each side's goals.
 */
namespace Bundesliga.DataServer.SqlServer.Model;

public class Spiel
{
    public int Id { get; set; }
    public int Saison { get; set; }
    public int Spieltag { get; set; }
    public int HeimVerein { get; set; }
    public int GastVerein { get; set; }
    /// <summary>
    /// Goals are held as text, so any arithmetic on them needs parsing first.
    /// </summary>
    public string HeimTore { get; set; }
    public string GastTore { get; set; }

    public virtual Verein GastVereinNavigation { get; set; }
    public virtual Verein HeimVereinNavigation { get; set; }
    public virtual Saison SaisonNavigation { get; set; }
    public virtual Spieltag SpieltagNavigation { get; set; }
}
