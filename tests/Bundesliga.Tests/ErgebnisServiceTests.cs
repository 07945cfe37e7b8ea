/*
 * Checks how ErgebnisService builds tables and orders results, mostly on seasons built in memory
 * by TestDatabase.NewSaison and once on a season stored and read back through the repository. The
 * helper Tabelle passes a season's games together with the four test clubs and defaults to the
 * full season table. The tests cover ranking by points and goals, points per win by season and
 * focus, tables of home or away games only, shared ranks with rank differences, and the order of
 * the biggest wins.
 */
using Bundesliga.DataServer.SqlServer.Model;
using Bundesliga.DataServer.SqlServer.Services;
using Bundesliga.Interfaces.Types;
using Xunit;
using static Bundesliga.Tests.TestDatabase;

namespace Bundesliga.Tests;

public class ErgebnisServiceTests
{
    /// <summary>
    /// One service instance serves every call in a test; CalculateRankDiff writes its result into
    /// the rows passed to it.
    /// </summary>
    private readonly ErgebnisService _service = new();

    private Task<List<Tabellenstand>> Tabelle(Saison saison, SpielFokus spielFokus = SpielFokus.Gesamt, HistorienFokus historienFokus = HistorienFokus.Saison) =>
        _service.GetTabelle(saison.Spiele, Vereine.AsQueryable(), spielFokus, historienFokus);

    [Fact]
    public async Task GetTabelle_ranks_a_stored_season_by_points_and_goals()
    {
        using var db = new TestDatabase();
        // Matchday 1: Bayern (9) wins 4:0 at Bremen (12) and Dortmund (4) beats Hamburg (1) 1:0.
        // Matchday 2: Bayern and Dortmund draw 1:1 and Hamburg–Bremen is unplayed. Bayern and
        // Dortmund both reach 4 points, and Bayern is ahead on goals, 5:1 against 2:1.
        await db.NewRepository().Add(NewSaison(2024, "1 2023-08-18 12 9 0:4", "1 2023-08-18 4 1 1:0", "2 2023-08-26 9 4 1:1", "2 2023-08-26 1 12 -:-"));
        // A new repository on a fresh context, so the season comes from the database and not from
        // objects the saving context still tracks.
        var repository = db.NewRepository();

        var tabelle = await _service.GetTabelle((await repository.GetSaisonByEndYear(2024))!.Spiele, await repository.GetAllClubs(), SpielFokus.Gesamt, HistorienFokus.Saison);

        Assert.Equal(new[] { ("1.", 9, 4), ("2.", 4, 4), ("3.", 1, 0), ("4.", 12, 0) }, tabelle.Select(t => (t.Rang, t.Verein.Id, t.Punkte)));
        // The unplayed game is not in Bayern's row, so it counts 2 games with goals 4 + 1 = 5
        // scored and 1 conceded.
        Assert.Equal((2, 5, 1), (tabelle[0].SpielAnzahl, tabelle[0].ToreErzielt, tabelle[0].ToreGefangen));
    }

    [Fact]
    public async Task A_win_counts_two_points_until_1995_except_in_EwigeTabelle()
    {
        // The game's date plays no part; the season's end year decides. For 1995 the win gives 2
        // points, for 1996 it gives 3, and EwigeTabelle gives 3 even for 1995.
        var spiel = "1 2000-08-20 9 4 2:1";

        Assert.Equal(2, (await Tabelle(NewSaison(1995, spiel)))[0].Punkte);
        Assert.Equal(3, (await Tabelle(NewSaison(1995, spiel), historienFokus: HistorienFokus.EwigeTabelle))[0].Punkte);
        Assert.Equal(3, (await Tabelle(NewSaison(1996, spiel)))[0].Punkte);
    }

    [Fact]
    public async Task Heim_and_Gast_focus_rank_by_home_or_away_games_only()
    {
        // Home table: Bremen's 3:0 and Bayern's 2:1 both give 3 points, and Bremen leads on goal
        // difference, +3 against +1. Dortmund gets 1 from its home draw, and Hamburg, with no home
        // game, gets 0.
        var saison = NewSaison(2024, "1 2023-08-18 9 4 2:1", "2 2023-08-26 12 9 3:0", "2 2023-08-26 4 1 1:1");

        var heim = await Tabelle(saison, SpielFokus.Heim);
        Assert.Equal(new[] { (12, 3), (9, 3), (4, 1), (1, 0) }, heim.Select(t => (t.Verein.Id, t.Punkte)));
        // Bayern played twice, but only its home game counts here.
        Assert.Equal(1, heim[1].SpielAnzahl);

        // Away table: Hamburg's 1:1 at Dortmund gives 1 point. The others stay apart on goal
        // difference (Bremen 0, Dortmund −1, Bayern −3), so no rank is shared.
        var gast = await Tabelle(saison, SpielFokus.Gast);
        Assert.Equal(new[] { (1, 1), (12, 0), (4, 0), (9, 0) }, gast.Select(t => (t.Verein.Id, t.Punkte)));
        Assert.Equal(new[] { "1.", "2.", "3.", "4." }, gast.Select(t => t.Rang));
    }

    [Fact]
    public async Task A_shared_rank_is_empty_and_rank_changes_are_counted_from_positions()
    {
        var spieltag1 = new[] { "1 2023-08-18 9 4 2:0", "1 2023-08-18 12 1 1:1" };
        var zuvor = await Tabelle(NewSaison(2024, spieltag1));
        // Bremen and Hamburg are level on points and goals after 1:1, so the second of them gets
        // an empty rank and the next club is "4.".
        Assert.Equal(new[] { ("1.", 9), ("2.", 12), ("", 1), ("4.", 4) }, zuvor.Select(t => (t.Rang, t.Verein.Id)));

        // After matchday 2 Hamburg has 4 points (4:1), Bayern 3 (2:3), Bremen 2 (1:1) and Dortmund
        // 1 (0:2).
        var tabelle = await Tabelle(NewSaison(2024, spieltag1.Concat(new[] { "2 2023-08-26 1 9 3:0", "2 2023-08-26 4 12 0:0" }).ToArray()));
        Assert.Equal(new[] { 1, 9, 12, 4 }, tabelle.Select(t => t.Verein.Id));

        // The difference is the old position minus the new one. Hamburg moves from 3 to 1 for +2,
        // although its old rank text was empty. Bayern and Bremen each drop one place. Dortmund
        // stays fourth and gets null, not 0.
        _service.CalculateRankDiff(tabelle, zuvor);
        Assert.Equal(new int?[] { 2, -1, -1, null }, tabelle.Select(t => t.PlatzierungsDifferenz));
        // A club missing from the previous table has no previous rank.
        Assert.Throws<InvalidOperationException>(() => _service.CalculateRankDiff(tabelle, zuvor.Take(3)));
    }

    [Fact]
    public void GetSortedResults_puts_the_biggest_home_or_away_win_first()
    {
        // Home wins are ordered by goal margin, largest first: 5, 4, then 3.
        var saison = NewSaison(2024, "1 2023-08-18 9 4 4:0", "2 2023-08-26 9 12 6:3", "3 2023-09-02 9 1 5:0");
        Assert.Equal(new[] { "5:0", "4:0", "6:3" }, _service.GetSortedResults(saison.Spiele, SpielFokus.Heim).Select(s => $"{s.HeimTore}:{s.GastTore}"));

        // Away games are ordered by the guest's margin in the same way.
        saison = NewSaison(2024, "1 2023-08-18 4 9 0:4", "2 2023-08-26 12 9 3:4", "3 2023-09-02 1 9 0:5");
        Assert.Equal(new[] { "0:5", "0:4", "3:4" }, _service.GetSortedResults(saison.Spiele, SpielFokus.Gast).Select(s => $"{s.HeimTore}:{s.GastTore}"));
    }
}
