/*
 * Checks the domain types in Bundesliga.Interfaces without any database. It covers a Tabellenstand
 * row computed from hand-built games, matchday counts and the finished-game check in
 * BundesligaHelper, season equality through the Saison comparer, Spiel.IsCompleted, and the period
 * text of SaisonViewModel.
 */
using Bundesliga.Interfaces.Domain;
using Bundesliga.Interfaces.Services;
using Bundesliga.Interfaces.Services.WebService.Mapping;
using Bundesliga.Interfaces.Types;
using Xunit;

namespace Bundesliga.Tests;

public class InterfacesTests
{
    private static readonly Verein Bayern = new(9, "FC Bayern München");
    private static readonly Verein Dortmund = new(4, "Borussia Dortmund");

    /// <summary>
    /// Bayern's row holds a 3:1 home win, a 1:1 away draw and an away game without goals.
    /// ErmittleTabellenstandWerte then fills the counters from these games, using the end year of
    /// the Saison they carry.
    /// </summary>
    private static Tabellenstand Bayerns_row(int endYear, HistorienFokus historienFokus)
    {
        var saison = new Saison(1, endYear);
        var spieltag = new Spieltag(saison, new List<Spiel>(), 1, new DateTime(endYear - 1, 8, 20));
        var row = new Tabellenstand { Verein = Bayern, SpielFokus = SpielFokus.Gesamt, HistorienFokus = historienFokus };
        row.HeimSpiele.Add(new Spiel(saison, spieltag, Bayern, Dortmund, 3, 1));
        row.GastSpiele.Add(new Spiel(saison, spieltag, Dortmund, Bayern, 1, 1));
        row.GastSpiele.Add(new Spiel(saison, spieltag, Dortmund, Bayern));
        row.ErmittleTabellenstandWerte();
        return row;
    }

    [Fact]
    public void Tabellenstand_counts_played_games_and_two_points_a_win_until_1995()
    {
        var row = Bayerns_row(1995, HistorienFokus.Saison);
        // The game without goals is not counted. That leaves 2 games, 1 win, 1 draw and goals 3+1
        // against 1+1. At two a win the points are 2 + 1 = 3.
        Assert.Equal((2, 1, 1, 4, 2, 3), (row.SpielAnzahl, row.Siege, row.Remis, row.ToreErzielt, row.ToreGefangen, row.Punkte));

        // At three a win, whether from EwigeTabelle or from season 2024, the same games give 3 + 1
        // = 4.
        Assert.Equal(4, Bayerns_row(1995, HistorienFokus.EwigeTabelle).Punkte);
        Assert.Equal(4, Bayerns_row(2024, HistorienFokus.Saison).Punkte);
        // The row with 3 points compares as greater than the row with 4, so in a sort it comes
        // after.
        Assert.Equal(1, row.CompareTo(Bayerns_row(2024, HistorienFokus.Saison)));
    }

    [Fact]
    public void BundesligaHelper_knows_matchdays_per_season_and_finished_games()
    {
        // Seasons ending in 1965, 1992 and 2024 have 30, 38 and 34 matchdays.
        Assert.Equal((30, 38, 34), (new Saison(1, 1965).GetMaxSpielttagNrOfSaison(), new Saison(2, 1992).GetMaxSpielttagNrOfSaison(), new Saison(3, 2024).GetMaxSpielttagNrOfSaison()));
        Assert.True(BundesligaHelper.IsMatchFinished(new Spiel { HeimTore = "2", GastTore = "0" }));
        Assert.False(BundesligaHelper.IsMatchFinished(new Spiel { HeimTore = "x", GastTore = "0" }));
        // From July on, the current season is the one ending next year.
        Assert.Equal(DateTime.Now.Month >= 7 ? DateTime.Now.Year + 1 : DateTime.Now.Year, BundesligaHelper.GetCurrentSaisonEndYear());
    }

    [Fact]
    public void Saison_compares_seasons_by_id_and_end_year()
    {
        var seasons = new[] { new Saison(1, 2024), new Saison(1, 2024), new Saison(1, 2023), new Saison(2, 2024) };
        // The two identical (1, 2024) entries count as one; a different end year or a different id
        // keeps a season apart, leaving 3.
        Assert.Equal(3, seasons.Distinct(new Saison()).Count());
        // Two nulls are not treated as equal.
        Assert.False(new Saison().Equals(null, null));
    }

    [Fact]
    public void Spiel_IsCompleted_needs_both_goals_without_a_dash()
    {
        // Unlike IsMatchFinished above, IsCompleted accepts "x"; a dash or an empty goal string
        // makes it false.
        Assert.True(new Spiel { HeimTore = "x", GastTore = "0" }.IsCompleted);
        Assert.False(new Spiel { HeimTore = "2", GastTore = "-" }.IsCompleted);
        Assert.False(new Spiel { HeimTore = "", GastTore = "0" }.IsCompleted);
    }

    [Fact]
    public void SaisonViewModel_Period_spans_the_two_years()
    {
        Assert.Equal("2023/2024", new SaisonViewModel(1, 2024).Period);
    }
}
