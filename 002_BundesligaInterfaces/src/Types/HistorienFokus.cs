/*
 * Selects the historical scope of a table. EwigeTabelle keeps three points per win in
 * Tabellenstand even for old seasons.
 */
namespace Bundesliga.Interfaces.Types
{
    public enum HistorienFokus
    {
        Saison,
        GesamtHistorie,
        EwigeTabelle
    }
}
