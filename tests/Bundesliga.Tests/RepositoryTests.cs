/*
 * Exercises BundesligaRepositorySqlServer and the query extensions against an SQLite file that
 * TestDatabase creates for each test, because xUnit builds a new instance per test, and deletes in
 * Dispose. Seasons are built with NewSaison, saved through one repository and read back through a
 * new one, so reads reflect the database and not tracked objects. Add, Delete and the update
 * methods return how many rows they wrote or removed, and -1 when saving fails or the season is
 * not stored.
 */
using Bundesliga.DataServer.SqlServer.Model;
using Bundesliga.DataServer.SqlServer.Services.Extensions;
using Xunit;
using static Bundesliga.Tests.TestDatabase;

namespace Bundesliga.Tests;

public sealed class RepositoryTests : IDisposable
{
    private readonly TestDatabase _db = new();

    public void Dispose() => _db.Dispose();

    [Fact]
    public async Task Season_store_adds_reads_and_deletes_seasons()
    {
        var repository = _db.NewRepository();
        // Season 1995 has one matchday with two games; season 2024 has two matchdays with one game
        // each.
        var saison1995 = NewSaison(1995, "1 1994-08-20 9 4 2:1", "1 1994-08-20 12 1 1:1");
        var saison2024 = NewSaison(2024, "1 2023-08-18 12 9 0:4", "2 2023-08-26 9 4 -:-");
        // One row for the season, one per matchday and one per game.
        Assert.Equal(4, await repository.Add(saison1995));
        // 1 season row, 2 matchdays and 2 games make 5.
        Assert.Equal(5, await repository.Add(saison2024));

        repository = _db.NewRepository();
        Assert.Equal(new[] { 1995, 2024 }, (await repository.GetAll()).Select(s => s.EndYear).Order());
        Assert.Equal(1995, (await repository.Get(saison1995.Id))!.EndYear);
        Assert.Equal(2, (await repository.GetSaisonByEndYear(1995))!.Spiele.Count);
        Assert.Null(await repository.GetSaisonByEndYear(1980));
        Assert.Equal(2024, (await repository.GetMaxSaison())!.EndYear);
        Assert.Equal(2024, await repository.GetMaxSaisonEndYear());
        Assert.True(await repository.SaisonExists(new Saison { Id = saison2024.Id }));
        Assert.False(await repository.SaisonExists(new Saison { Id = 99 }));
        // Season 2024's matchday-2 game has no result, so the latest season is incomplete.
        Assert.False(await repository.IsMaxSaisonComplete());

        // Deleting returns the same 5 rows that Add wrote for this season. An unknown id removes
        // nothing and returns 0.
        Assert.Equal(5, await repository.Delete(saison2024.Id));
        Assert.Equal(0, await repository.Delete(99));
        repository = _db.NewRepository();
        Assert.Equal(1995, await repository.GetMaxSaisonEndYear());
        // With 2024 gone, 1995 is the latest season, and all its games have results.
        Assert.True(await repository.IsMaxSaisonComplete());
    }

    [Fact]
    public async Task A_failed_save_returns_minus_1_and_leaves_nothing_behind()
    {
        var repository = _db.NewRepository();
        // Club 77 does not exist, so the foreign key refuses the game.
        Assert.Equal(-1, await repository.Add(NewSaison(2024, "1 2023-08-18 12 9 0:4", "1 2023-08-18 77 4 1:0")));
        // Nothing of the failed season is written by the next save on the same repository.
        Assert.Equal(3, await repository.Add(NewSaison(1995, "1 1994-08-20 9 4 2:1")));

        // Both checks read through new contexts, so they show what reached the file: only the 1995
        // season and its single game.
        Assert.Equal(new[] { 1995 }, (await _db.NewRepository().GetAll()).Select(s => s.EndYear));
        using var context = _db.NewContext();
        Assert.Equal(1, context.Spiel.Count());
    }

    [Fact]
    public async Task Calls_on_a_missing_season_return_minus_1()
    {
        var repository = _db.NewRepository();
        // No 1980 season is stored, so both calls have nothing to work on.
        var source = NewSaison(1980, "1 1979-08-18 12 9 0:4").Spiele;

        Assert.Equal(-1, await repository.UpdateMatchResultsAsync(1980, source));
        Assert.Equal(-1, await repository.SplitSpieltagByDateAsync(1980, 1, source));
    }

    [Fact]
    public async Task Clubs_are_read_all_by_id_and_as_the_home_clubs_of_a_season()
    {
        // The home clubs are Bremen (12) twice and Dortmund (4).
        var saison = NewSaison(2024, "1 2023-08-18 12 9 0:4", "1 2023-08-18 4 1 1:0", "2 2023-08-26 12 4 -:-");
        await _db.NewRepository().Add(saison);

        var repository = _db.NewRepository();
        Assert.Equal(4, (await repository.GetAllClubs()).Count());
        Assert.Equal("FC Bayern München", (await repository.GetClub(9))!.Name);
        Assert.Null(await repository.GetClub(99));
        // The season is read on a fresh context, so its games and clubs are loaded on access.
        var vereine = await _db.NewRepository().GetSaisonVereine(new Saison { Id = saison.Id });
        // Bremen appears once although it is the home club of two games.
        Assert.Equal(new[] { 4, 12 }, vereine.Select(v => v.Id).Order());
    }

    [Fact]
    public async Task Result_sync_finds_and_stores_changed_results_only()
    {
        // The stored matchday-2 game is unplayed, while the source holds a 1:1 for it; the
        // matchday-1 result is the same in both.
        await _db.NewRepository().Add(NewSaison(2024, "1 2023-08-18 12 9 0:4", "2 2023-08-26 9 4 -:-"));
        var source = NewSaison(2024, "1 2023-08-18 12 9 0:4", "2 2023-08-26 9 4 1:1");
        var repository = _db.NewRepository();
        var stored = (await repository.GetSaisonByEndYear(2024))!;

        Assert.True(await repository.ShouldUpdate(stored, source));
        Assert.False(await repository.ShouldUpdate(stored, NewSaison(2024, "1 2023-08-18 12 9 0:4", "2 2023-08-26 9 4 -:-")));
        // Only the Bayern–Dortmund game differs, so it is the single changed match.
        Assert.Equal((9, 4), repository.GetMatchesWithChangedResults(stored, source.Spiele).Select(s => (s.HeimVerein, s.GastVerein)).Single());

        // A season handed its own games back, the unplayed one among them, needs no update.
        Assert.Equal(0, await repository.UpdateMatchResultsAsync(2024, stored.Spiele.ToList()));
        // Storing the source writes that one changed result.
        Assert.Equal(1, await repository.UpdateMatchResultsAsync(2024, source.Spiele));

        // A new repository reads the stored goals back from the file.
        var spiel = (await _db.NewRepository().GetSaisonByEndYear(2024))!.Spiele.Single(s => s.HeimVerein == 9);
        Assert.Equal(("1", "1"), (spiel.HeimTore, spiel.GastTore));
    }

    [Fact]
    public async Task A_matchday_played_on_several_dates_is_split_into_one_matchday_per_date()
    {
        await _db.NewRepository().Add(NewSaison(2024, "1 2023-08-18 12 9 0:4", "1 2023-08-18 4 1 1:0", "2 2023-08-26 9 4 -:-"));
        // The source moves Dortmund–Hamburg to 20 August, while the stored matchday 1 has both
        // games on the 18th.
        var source = NewSaison(2024, "1 2023-08-18 12 9 0:4", "1 2023-08-20 4 1 1:0", "2 2023-08-26 9 4 -:-").Spiele;
        var repository = _db.NewRepository();

        // The result maps each matchday number to its distinct dates, taken from the source games.
        var dates = repository.GetSpieltagsWithMultipleDates(2024, source);
        Assert.Equal(new[] { new DateTime(2023, 8, 18), new DateTime(2023, 8, 20) }, dates.Single(d => d.Key == 1).Value);
        // One new matchday is created for the 20th, and the game played that day moves into it.
        Assert.Equal(1, await repository.SplitAllSpieltagsByDateAsync(2024, source));

        var saison = (await _db.NewRepository().GetSaisonByEndYear(2024))!;
        Assert.Equal(new[] { (18, 12), (20, 4) },
            saison.Spieltage.Where(t => t.Nummer == 1).SelectMany(t => t.Spiele.Select(s => (t.Datum.Day, s.HeimVerein))).Order());
        // A second run finds a matchday for every date and creates none.
        Assert.Equal(0, await _db.NewRepository().SplitSpieltagByDateAsync(2024, 1, source));
        // The source has no matchday 5, so nothing is split.
        Assert.Equal(0, await _db.NewRepository().SplitSpieltagByDateAsync(2024, 5, source));
    }

    [Fact]
    public async Task Query_extensions_give_the_latest_season_and_matchday_with_a_result()
    {
        await _db.NewRepository().Add(NewSaison(1995, "1 1994-08-20 9 4 2:1"));
        await _db.NewRepository().Add(NewSaison(2024, "1 2023-08-18 12 9 0:4", "2 2023-08-26 9 4 -:-"));

        using var context = _db.NewContext();
        // Across the two stored seasons, 2024 is the latest end year.
        Assert.Equal(2024, context.Saison.GetMaxSaisonEndYear());
        // Matchday 2's only game is unplayed, so 1 is the latest matchday with a result.
        Assert.Equal(1, context.Spiel.GetMaxSpieltagNrWithCompletedMatch(2024));
    }
}
